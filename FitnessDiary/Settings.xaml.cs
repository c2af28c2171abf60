/*
 * Code-behind for the settings page. On arrival it loads the stored settings into the controls. It
 * lets the user pick a built-in background in a flip view or copy a custom .jpg into local app
 * storage, and it can import or export a JSON goal profile. On OK it writes the choices into
 * App.currentSettings._settings, saves them, re-initializes the calendar and opens CalendarView. A
 * stored defaultBackground of 0 means a custom image; any other value is a 1-based index into the
 * built-in images.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Navigation;

using Windows.ApplicationModel.Core;
using Windows.UI.Core;
using Windows.Storage;
using Windows.System;
using Windows.Storage.Pickers;

namespace FitnessDiary
{
    public sealed partial class Settings : Page
    {
        /// <summary>
        /// The built-in backgrounds in flip-view order; list position i matches a stored
        /// defaultBackground of i + 1.
        /// </summary>
        List<Image> defaultBackgroundImages;

        // profile file
        StorageFile dataProfileWP;

        // background file
        StorageFile imageFileWP;
        /// <summary>
        /// Local path of the most recently copied custom image, such as "///local/4.jpg"; OK stores
        /// it only when custom is chosen and a file was picked.
        /// </summary>
        string customImageSourceString;

        public Settings()
        {
            this.InitializeComponent();

            defaultBackgroundImages = new List<Image>();
        }

        /// <summary>
        /// Invoked when this page is about to be displayed in a Frame.
        /// </summary>
        /// <param name="e">Event data that describes how this page was reached.  The Parameter
        /// property is typically used to configure the page.</param>
        protected async override void OnNavigatedTo(NavigationEventArgs e)
        {
            // The handler keeps App.width and the preview sizes in step with later window resizes.
            mainGrid.SizeChanged += mainGrid_SizeChanged;
            scaleUI();

            // flip
            loadBackgroundImages();
            DataContext = defaultBackgroundImages;

            // load current data
            await App.currentSettings.loadSettingsAsync();
            settingsHandle.Settings currentSettings = App.currentSettings._settings;
            fileNameTextBlock.Text = currentSettings.profileFileName;
            // A startDay of 0 means Monday; any other value selects Sunday.
            if (currentSettings.startDay == 0) mondayRadio.IsChecked = true;
            else sundayRadio.IsChecked = true;
            // Here a nonzero value is a 1-based index, so a stored 2 selects flip-view index 1
            // (run.jpg).
            if (currentSettings.defaultBackground != 0)
            {
                defaultRadio.IsChecked = true;
                backgroundFlipView.Visibility = Windows.UI.Xaml.Visibility.Visible;
                // Any exception from setting the index, for example a stored value beyond the
                // three images, is ignored and the current selection stays.
                try { 
                    backgroundFlipView.SelectedIndex = currentSettings.defaultBackground - 1;
                }
                catch
                { }
                customImageStackPanel.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
            } else
            {
                customRadio.IsChecked = true;
                backgroundFlipView.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                customImageStackPanel.Visibility = Windows.UI.Xaml.Visibility.Visible;
                // The preview shows the image from the stored background brush.
                customImage.Source = currentSettings.background.ImageSource;
            }

            // Applies the stored background to this page's grid.
            App.currentSettings.setBackground(mainGrid);
        }

        /// <summary>
        /// Appends the three packaged images in fixed order; that order must match the 1-based
        /// defaultBackground numbering.
        /// </summary>
        private void loadBackgroundImages()
        {
            Image img1 = new Image();
            BitmapImage bit1 = new BitmapImage();
            bit1.UriSource = new Uri("ms-appx:///Assets/gym.jpg");
            img1.Source = bit1;
            defaultBackgroundImages.Add(img1);

            Image img2 = new Image();
            BitmapImage bit2 = new BitmapImage();
            bit2.UriSource = new Uri("ms-appx:///Assets/run.jpg");
            img2.Source = bit2;
            defaultBackgroundImages.Add(img2);

            Image img3 = new Image();
            BitmapImage bit3 = new BitmapImage();
            bit3.UriSource = new Uri("ms-appx:///Assets/swim.jpg");
            img3.Source = bit3;
            defaultBackgroundImages.Add(img3);
        }

        /// <summary>
        /// Gives the flip view and the custom preview a 16:9 box that is 250 narrower than the
        /// window; for a width of 1366 that is 1116 by 627.75.
        /// </summary>
        private void scaleUI()
        {
            backgroundFlipView.Width = App.width - 250;
            backgroundFlipView.Height = (App.width - 250) / 16 * 9;

            customImage.Width = App.width - 250;
            customImage.Height = (App.width - 250) / 16 * 9;
        }

        private async void okBackgroundButton_Click(object sender, RoutedEventArgs e)
        {
            // Monday is stored as 0 and Sunday as 1.
            if (mondayRadio.IsChecked.Value) App.currentSettings._settings.startDay = 0;
            else App.currentSettings._settings.startDay = 1;

            if (customRadio.IsChecked.Value)
            {
                // If no file was picked on this visit, the stored custom background is left
                // unchanged.
                if (imageFileWP != null)
                {
                    App.currentSettings._settings.imageSource = customImageSourceString;
                    App.currentSettings._settings.defaultBackground = 0;
                }
            }
            else
            {
                // Stores the selected built-in image's URI path, such as "/Assets/run.jpg", and
                // its index plus one.
                App.currentSettings._settings.imageSource = (((Image)backgroundFlipView.SelectedItem).Source as BitmapImage).UriSource.AbsolutePath;
                App.currentSettings._settings.defaultBackground = backgroundFlipView.SelectedIndex + 1;
            }

            // This is the name of whichever profile file was last picked on this page by either
            // load or save.
            if (dataProfileWP != null) App.currentSettings._settings.profileFileName = dataProfileWP.Name;

            // Saving finishes before the calendar is rebuilt and the page changes.
            await App.currentSettings.saveSettingsAsync();

            App.calendar.calendarInit(0);
            this.Frame.Navigate(typeof(CalendarView));
        }

        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            this.Frame.GoBack();
        }

        private async void chooseCustomBackgroundButton_Click(object sender, RoutedEventArgs e)
        {
            var filePicker = new Windows.Storage.Pickers.FileOpenPicker();
            filePicker.SuggestedStartLocation = PickerLocationId.PicturesLibrary;
            filePicker.ViewMode = PickerViewMode.Thumbnail;
            filePicker.FileTypeFilter.Add(".jpg");

            // Cancelling the picker sets imageFileWP to null, so OK then keeps the old background.
            imageFileWP = await filePicker.PickSingleFileAsync();

            // file operation
            if (imageFileWP != null) await pickCustomBackground();
        }

        /// <summary>
        /// Copies the picked file into the local folder under a rotating number. If a custom image
        /// is in use, N is parsed from "///local/N.jpg". The file (N-1).jpg is deleted when N &gt;
        /// 1, and the new file becomes (N+1).jpg. For example, a stored 3 deletes 2.jpg and writes
        /// 4.jpg, keeping the current 3.jpg in place. Otherwise the copy is named 1.jpg.
        /// </summary>
        private async Task pickCustomBackground()
        {
            try
            {
                if (App.currentSettings._settings.defaultBackground == 0)
                {
                    int currentImageNumber = Int32.Parse(App.currentSettings._settings.imageSource.Replace("///local/", "").Replace(".jpg", ""));
                    if (currentImageNumber > 1)
                    {
                        StorageFile toDelete = await ApplicationData.Current.LocalFolder.GetFileAsync((currentImageNumber - 1).ToString() + ".jpg");
                        await toDelete.DeleteAsync();
                    }
                    imageFileWP = await imageFileWP.CopyAsync(ApplicationData.Current.LocalFolder, (currentImageNumber + 1).ToString() + ".jpg", NameCollisionOption.ReplaceExisting);

                    customImageSourceString = "///local/" + (currentImageNumber + 1).ToString() + ".jpg";
                }
                else
                {
                    imageFileWP = await imageFileWP.CopyAsync(ApplicationData.Current.LocalFolder, "1.jpg", NameCollisionOption.ReplaceExisting);
                    customImageSourceString = "///local/1.jpg";
                }
            }
            catch (Exception)
            {
                imageFileWP = await imageFileWP.CopyAsync(ApplicationData.Current.LocalFolder, "1.jpg", NameCollisionOption.ReplaceExisting);
                customImageSourceString = "///local/1.jpg";
            }

            // refresh settings image
            customImage.Source = new BitmapImage(new Uri(imageFileWP.Path));
        }

        private void backgroundSelectRadio_Click(object sender, RoutedEventArgs e)
        {
            // Shows either the built-in flip view or the custom picker panel, never both.
            if (defaultRadio.IsChecked.Value)
            {
                backgroundFlipView.Visibility = Windows.UI.Xaml.Visibility.Visible;
                customImageStackPanel.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
            }
            else
            {
                backgroundFlipView.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                customImageStackPanel.Visibility = Windows.UI.Xaml.Visibility.Visible;
            }
        }

        private void customImage_DataContextChanged(FrameworkElement sender, DataContextChangedEventArgs args)
        {

        }

        private async void loadProfileFileButton_Click(object sender, RoutedEventArgs e)
        {
            var filePicker = new Windows.Storage.Pickers.FileOpenPicker();
            filePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
            filePicker.ViewMode = PickerViewMode.Thumbnail;
            filePicker.FileTypeFilter.Clear();
            filePicker.FileTypeFilter.Add(".json");
            // Cancelling the picker returns null and nothing is loaded.
            dataProfileWP = await filePicker.PickSingleFileAsync();

            if (dataProfileWP != null)
            {
                // The profile name is recorded only if the import reports success; it is persisted
                // only when OK saves the settings.
                if (await App.DataModel.getGoalDataFromFileAsync(dataProfileWP))
                    App.currentSettings._settings.profileFileName = dataProfileWP.Name;
            }
        }

        private async void saveProfileFileButton_Click(object sender, RoutedEventArgs e)
        {
            var filePicker = new Windows.Storage.Pickers.FileSavePicker();
            filePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
            filePicker.FileTypeChoices.Add("Json", new List<string>() { ".json" });
            filePicker.SuggestedFileName = "YourFitnessDiaryDataProfile";
            dataProfileWP = await filePicker.PickSaveFileAsync();

            if (dataProfileWP != null)
            {
                // The name is recorded only after a successful export and is persisted only when
                // OK saves the settings.
                if (await App.DataModel.saveGoalDataToFileAsync(dataProfileWP))
                    App.currentSettings._settings.profileFileName = dataProfileWP.Name;
            }
        }

        private void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // App.width is updated first because both scaleUI and the calendar rebuild size from
            // it.
            App.width = Window.Current.Bounds.Width;

            scaleUI();
            App.calendar.calendarInit(0);
        }
    }
}
