/*
 * Keeps the app's settings in memory, starting from built-in defaults. It reads and writes them as
 * JSON in the local app data folder. It also builds the background ImageBrush that setBackground
 * applies to a page grid. The brush is not serialized, so it is rebuilt from imageSource and
 * defaultBackground whenever the defaults are set or a file is loaded.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;

using Windows.Storage;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace FitnessDiary
{
    public class settingsHandle
    {
        /// <summary>
        /// Public field that loadSettingsAsync replaces with a whole new object.
        /// </summary>
        public Settings _settings;
        const string fileName = "settings.json";

        public settingsHandle()
        {
            initializeDefaultSettings();
        }

        private void initializeDefaultSettings()
        {
            _settings = new Settings();
            // The path has no URI scheme; changeBackground adds one.
            _settings.imageSource = "///Assets/run.jpg";
            _settings.startDay = 0;
            _settings.profileFileName = "default.json";
            _settings.defaultBackground = 2;

            changeBackground();


        }

        private void changeBackground()
        {
            // A value of 0 resolves imageSource against app data (ms-appdata:), and any other
            // value resolves it against the package (ms-appx:).
            if (_settings.defaultBackground == 0)
                _settings.background = new ImageBrush() { ImageSource = new BitmapImage(new Uri("ms-appdata:" + _settings.imageSource)) };
            else
                _settings.background = new ImageBrush() { ImageSource = new BitmapImage(new Uri("ms-appx:" + _settings.imageSource)) };

        }

        public async Task loadSettingsAsync()
        {
            var serializer = new DataContractJsonSerializer(typeof(Settings));
            try
            {
                using (var stream = await ApplicationData.Current.LocalFolder.OpenStreamForReadAsync(fileName))
                {
                    _settings = (Settings)serializer.ReadObject(stream);
                    // The brush is ignored during serialization, so it must be rebuilt after
                    // reading.
                    changeBackground();
                    if (_settings == null)
                        initializeDefaultSettings();
                }
            }
            catch
            {
                // Any failure, such as a missing file or bad JSON, falls back to the defaults.
                initializeDefaultSettings();
            }
        }

        public async Task saveSettingsAsync()
        {
            var serializer = new DataContractJsonSerializer(typeof(Settings));
            try
            {
                // ReplaceExisting overwrites the whole file, and failures are swallowed, which
                // leaves the settings only in memory.
                using (var stream = await ApplicationData.Current.LocalFolder.OpenStreamForWriteAsync(fileName, CreationCollisionOption.ReplaceExisting))
                {
                    serializer.WriteObject(stream, _settings);
                }
            }
            catch
            {

            }
        }

        public void setBackground(Grid grid)
        {
            grid.Background = _settings.background;
        }

        public class Settings
        {
            public string imageSource { get; set; }
            public int startDay { get; set; }
            public string profileFileName { get; set; }
            public int defaultBackground { get; set; }

            /// <summary>
            /// ImageBrush is excluded from the JSON and derived from the other fields instead.
            /// </summary>
            [IgnoreDataMember]
            public ImageBrush background { get; set; }

            public void loadBackground()
            {
                ImageBrush _background = new ImageBrush();
                // Unlike changeBackground, this uses imageSource as the URI directly, with no
                // scheme prefix.
                _background.ImageSource = new BitmapImage(new Uri(imageSource, UriKind.RelativeOrAbsolute));

                background = _background;
            }
        }
    }
}
