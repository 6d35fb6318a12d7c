/*
 * Holds archive extension names and a cache of bitmap images from the assembly resources, looked
 * up by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Zaltenor.Forms 
{
    public static class Helper
    {
        public static string PstExtension = "PST";
        public static string OstExtension = "OST";
        public static string MboxExtension = "MBOX";
        
        #region Image store

        private static Dictionary<string, Image> imageResources = new Dictionary<string, Image>();

        /// <summary>
        /// Only Bitmap resources are cached. A missing or non-bitmap name returns null and is
        /// looked up again on every call, while a found name is read from the resources once.
        /// </summary>
        public static Image GetImageResource(string name)
        {
            if (!imageResources.ContainsKey(name))
            {
                // if the image is not found, it can be either here, or in icons
                Object image = Properties.Resources.ResourceManager.GetObject(name);
                if (image != null)
                {  
                    var bitmap = image as Bitmap; 
                    if (bitmap != null)
                    {
                        imageResources.Add(name, bitmap);
                    }
                }
            }

            if (imageResources.ContainsKey(name))
            {
                return imageResources[name];
            }

            return null; // not found
        }

        #endregion
    }
}
