// Stand-in for NatShare (NatShareU.NatShare): there is no system share sheet, so an image is handed on to
// nothing.
using UnityEngine;

namespace NatShareU
{
    /// <summary>Sharing to other apps, sent nowhere.</summary>
    public static class NatShare
    {
        /// <summary>Takes the image with its caption; answers whether there was an image to hand on.</summary>
        public static bool ShareImage(Texture2D image, string message = "")
        {
            return image != null;
        }
    }
}
