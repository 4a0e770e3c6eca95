/*
 * Loads images embedded in the assembly as manifest resources named
 * "PrireLia.Resources.<name>.png". Each property calls Get, so every read decodes the resource
 * again and returns a new Bitmap that the caller owns.
 */
using System.Drawing;

namespace PrireLia.Properties
{
    // The program's images, embedded from src/Resources (blank placeholders).
    internal static class Resources
    {
        static Bitmap Get(string name)
        {
            // The stream-based bitmap is copied and disposed at once, so the returned image does
            // not depend on the resource stream; a name with no matching resource gives a null
            // stream and the constructor throws.
            using (Bitmap b = new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("PrireLia.Resources." + name + ".png")))
                return new Bitmap(b);
        }

        /// <summary>
        /// Reading a property twice gives two separate bitmaps, so two reads are never the same
        /// object.
        /// </summary>
        internal static Bitmap ButtonBlank { get { return Get("ButtonBlank"); } }
        internal static Bitmap MenuTop { get { return Get("MenuTop"); } }
        internal static Bitmap MenuBody { get { return Get("MenuBody"); } }
        internal static Bitmap MenuBot { get { return Get("MenuBot"); } }
        internal static Bitmap MenuTopL { get { return Get("MenuTopL"); } }
        internal static Bitmap MenuBodyL { get { return Get("MenuBodyL"); } }
        internal static Bitmap MenuBotL { get { return Get("MenuBotL"); } }
        internal static Bitmap LockButtons { get { return Get("LockButtons"); } }
        internal static Bitmap LockButtonsh { get { return Get("LockButtonsh"); } }
        internal static Bitmap UnlockButtons { get { return Get("UnlockButtons"); } }
        internal static Bitmap UnlockButtonsh { get { return Get("UnlockButtonsh"); } }
        internal static Bitmap AddButton { get { return Get("AddButton"); } }
        internal static Bitmap AddButtonh { get { return Get("AddButtonh"); } }
        internal static Bitmap RemoveButton { get { return Get("RemoveButton"); } }
        internal static Bitmap RemoveButtonh { get { return Get("RemoveButtonh"); } }
        internal static Bitmap SelectAll { get { return Get("SelectAll"); } }
        internal static Bitmap SelectAllh { get { return Get("SelectAllh"); } }
    }
}
