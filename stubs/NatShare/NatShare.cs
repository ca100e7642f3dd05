// Stand-in for NatShare (NatShareU.NatShare): there is no system share sheet; each shared image is recorded in
// Shared (its size and caption), a fresh list for each world the host sets up.
using System.Collections.Generic;
using UnityEngine;

namespace NatShareU
{
    /// <summary>Sharing to other apps, recorded.</summary>
    public static class NatShare
    {
        /// <summary>Stand-in only: the images shared so far, as "WIDTHxHEIGHT caption".</summary>
        public static readonly List<string> Shared = new List<string>();

        static NatShare() { Host.WorldReset += Shared.Clear; }

        /// <summary>Shares the image with its caption; answers whether it was handed on.</summary>
        public static bool ShareImage(Texture2D image, string message = "")
        {
            if (image == null) return false;
            Shared.Add(image.width + "x" + image.height + " " + message);
            return true;
        }
    }
}
