/*
 * Edits a Goal received as the navigation parameter and saves it. On navigation the page binds
 * itself to that goal and applies the app background. The add button checks the name field, copies
 * the name and description into the goal, awaits the data model save and then navigates back. A
 * size-change handler records the current window width in App.width.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using FitnessDiary.DataModel;
using Windows.ApplicationModel.Resources;

namespace FitnessDiary
{
    public sealed partial class Edit : Page
    {

        /// <summary>
        /// The goal being edited. It is set only in OnNavigatedTo, so addButton_Click depends on
        /// navigation having happened first.
        /// </summary>
        FitnessDiary.DataModel.Goal tempGoal;

        public Edit()
        {
            this.InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            mainGrid.SizeChanged += mainGrid_SizeChanged;
            App.currentSettings.setBackground(mainGrid);

            // A parameter that is not a Goal throws InvalidCastException here. A null parameter
            // leaves tempGoal null.
            tempGoal = (Goal)e.Parameter;
            this.DataContext = tempGoal;



        }
     
      
    

        async private void addButton_Click(object sender, RoutedEventArgs e)
        {
            var loader = ResourceLoader.GetForCurrentView();
            // Only an empty name blocks saving; text made only of spaces passes this check.
            if (editNameTextBox.Text == "")
            {
                var errorDialog = new MessageDialog(loader.GetString("ADD_insertNameError"));
                await errorDialog.ShowAsync();
            }
            else
            {
            

                tempGoal.Name = editNameTextBox.Text;

                // An empty description is stored as the localized "noDescription" string instead
                // of an empty string.
                if (editDescriptionTextBox.Text == "")
                    tempGoal.Description = loader.GetString("noDescription");
                else
                    tempGoal.Description = editDescriptionTextBox.Text;
              

                // The save is awaited before leaving, so navigation happens only after it
                // finishes.
                await App.DataModel.saveGoalDataAsync();
		    
                // Reuses the back handler, so the page stays open when there is no back history.
                backButton_Click(sender, e);
            }
        }
        void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e) 
        {
            // Stores the window's width, not the grid's width.
            App.width = Window.Current.Bounds.Width;
        }

        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            Frame rootFrame = Window.Current.Content as Frame;
            if (rootFrame != null && rootFrame.CanGoBack)
            {
                rootFrame.GoBack();
            }
        }
    }
}
