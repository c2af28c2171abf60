/*
 * Shows a page whose only logic applies the current background setting to mainGrid on arrival,
 * copies the window width into the shared App.width whenever the grid resizes, and steps back in
 * the root frame when the back button is pressed.
 */
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

namespace FitnessDiary
{
    public sealed partial class About : Page
    {
        public About()
        {
            this.InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            mainGrid.SizeChanged += mainGrid_SizeChanged;
            App.currentSettings.setBackground(mainGrid);
        }

        private void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Stores the full window width, not the grid's new size.
            App.width = Window.Current.Bounds.Width;
        }

        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            Frame frame = Window.Current.Content as Frame;
            // Goes back only when the window content is a Frame that has history; otherwise the
            // click does nothing.
            if (frame != null && frame.CanGoBack)
            {
                frame.GoBack();
            }
        }
    }
}
