using System;
using System.IO;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Reflection;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Modules
{
    /// <summary>
    /// Turns a file name and an optional subfolder into a BitmapImage loaded from the folder
    /// holding this assembly. It gives null whenever something is missing.
    /// </summary>
    public sealed class ImageConverter : IMultiValueConverter
    {
        /// <summary>
        /// Convert the images names into images file path, if files not exists, it will return null.
        /// </summary>
        /// <param name="values">First value will be file name, and second value was the sub directory path</param>
        /// <returns>Null if no images exists, otherwise it will return the file absolute path.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Fewer than two values gives null, even when the file name alone is supplied.
                if (values.Length > 1)
                {
                    object firstValue = values[0];
                    object secondvalue = values[1];

                    // it's not null or empty?
                    if (firstValue is string && !string.IsNullOrEmpty((string)firstValue))
                    {
                        string images = GetApplicationDirectory();

                        if (images != null)
                        {
                            // if have "sub path" in the second parameter, we need add this sub path into images absolute path
                            if (secondvalue is string)
                                images = Path.Combine(images, secondvalue as string);

                            // the directory was exists?
                            if (Directory.Exists(images))
                            {
                                // If the file name is a rooted path, Path.Combine returns it
                                // unchanged and the folder is ignored.
                                string imageName = Path.Combine(images, (string) firstValue);
                                // the image file that was need exists?
                                if (File.Exists(imageName))
                                {
                                    Uri imageUri = new Uri(Path.Combine(images, (string)firstValue));
                                    return new BitmapImage(imageUri);
                                }
                            }
                        }
                    }
                }
                return null;
            }
            catch
            {
                // Any exception, such as bad path characters or an unreadable image, gives null,
                // so a bad name shows no image instead of failing the binding.
                return null;
            }
        }

        /// <summary>
        /// Get the Application Current executing directory.
        /// </summary>
        /// <returns>Current executing directory</returns>
        private static string GetApplicationDirectory()
        {
            // Use codebase to fix UAC problem
            string location = Assembly.GetExecutingAssembly().GetName().CodeBase;
            if (location.Contains("file:///"))
            {
                location = location.Replace("file:///", string.Empty);
            }
            return Path.GetDirectoryName(location);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
