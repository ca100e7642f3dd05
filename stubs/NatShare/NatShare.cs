// Stand-in for NatShare (NatShareU.NatShare): there is no system share sheet; each shared image is recorded in
// Shared (its size and caption), a fresh list for each persistentDataPath (each device/world the host sets up).
using System.Collections.Generic;
using UnityEngine;

namespace NatShareU
{
    /// <summary>Sharing to other apps, recorded.</summary>
    public static class NatShare
    {
        private static string world;
        private static readonly List<string> shared = new List<string>();

        /// <summary>Stand-in only: the images shared so far, as "WIDTHxHEIGHT caption".</summary>
        public static List<string> Shared
        {
            get
            {
                if (world != Application.persistentDataPath)
                {
                    world = Application.persistentDataPath;
                    shared.Clear();
                }
                return shared;
            }
        }

        /// <summary>Shares the image with its caption; answers whether it was handed on.</summary>
        public static bool ShareImage(Texture2D image, string message = "")
        {
            if (image == null) return false;
            Shared.Add(image.width + "x" + image.height + " " + message);
            return true;
        }
    }
}
