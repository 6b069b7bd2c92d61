using System;
using System.Collections.Generic;
using System.Drawing;

namespace HawgTouch.Cache
{
    /// <summary>
    /// Keeps each image loaded from disk by its path, so switches that share a picture load the
    /// file once and share one Image.
    /// </summary>
    public static class ImageCache
    {
        private static Dictionary<String, Image> _images = new Dictionary<String, Image>();

        /// <summary>
        /// Loads the image from strPath on the first call and returns the kept one after that. A
        /// missing file throws as Image.FromFile does.
        /// </summary>
        public static Image getImage(String strPath)
        {
            Image img;
            if (!_images.TryGetValue(strPath, out img))
            {
                img = Image.FromFile(strPath);
                _images[strPath] = img;
            }
            return img;
        }
    }
}
