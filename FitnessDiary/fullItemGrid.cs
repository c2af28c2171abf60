using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using FitnessDiary.DataModel;
using FitnessDiary.HelperClasses;

namespace FitnessDiary
{
    /// <summary>
    /// Wraps one Goal and builds the UI that lists its dated entries: a two-column Grid with a
    /// hidden checkbox and a date button per entry, plus a selection grid for adding dates. Raises
    /// PropertyChanged whenever both grids are rebuilt.
    /// </summary>
    public class fullItemGrid : INotifyPropertyChanged
    {
        /// <summary>
        /// Two-column grid with one row per dated entry. Children are added in pairs (checkbox,
        /// then button), so even child indices are checkboxes and odd ones are buttons.
        /// </summary>
        public Grid itemGrid { get; set; }

        /// <summary>
        /// Taken from addGridParent.selectionGrid. Every call to itemGridInit replaces it with a
        /// grid from a new dynamicSelectionGrid.
        /// </summary>
        public Grid addGrid { get; set; }

        private dynamicSelectionGrid addGridParent { get; set; }

        /// <summary>
        /// The goal whose entries are shown. Its entry list for the current Type is re-sorted by
        /// date on each rebuild.
        /// </summary>
        private Goal item { get; set; }

        /// <summary>
        /// Tracks whether the checkboxes are currently shown. showCheckBoxes reads it to decide
        /// whether to show or hide.
        /// </summary>
        private bool checkboxesVisible { get; set; }

        public fullItemGrid(Goal goal)
        {
            // item must be assigned before itemGridInit, which reads item.Type and the entry
            // lists.
            item = goal;
            itemGridInit();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void itemGridInit()
        {
            // Recreated on every rebuild, so addGrid always points at a fresh selection grid, even
            // when the goal has no entries.
            addGridParent = new dynamicSelectionGrid();
            addGrid = addGridParent.selectionGrid;

            // An empty goal stops here with an empty itemGrid (set inside checkIfGoalIsEmpty), so
            // no rows or columns are built.
            if (checkIfGoalIsEmpty())
                return;

            checkboxesVisible = false;

            itemGrid = new Grid();
            // The grid takes a third of the app width and the date text takes width/4.5. For
            // example, a width of 1200 gives a 400 grid and about 266.7 for the text.
            itemGrid.Width = App.width / 3.0;
            double buttonW = App.width / 4.5;

            itemGrid.HorizontalAlignment = HorizontalAlignment.Center;
            itemGrid.Margin = new Thickness(20);

            ColumnDefinition tempColumn = new ColumnDefinition();
            // A 2:8 star split gives the checkbox column 20% of the grid width and the date
            // buttons 80%.
            tempColumn.Width = new GridLength(2, GridUnitType.Star);
            itemGrid.ColumnDefinitions.Add(tempColumn);

            tempColumn = new ColumnDefinition();
            tempColumn.Width = new GridLength(8, GridUnitType.Star);
            itemGrid.ColumnDefinitions.Add(tempColumn);

            RowDefinition tempRow = new RowDefinition();
            CheckBox tempCh = new CheckBox();
            Button tempBut = new Button();
            TextBlock text = new TextBlock();
            switch (item.Type)
            {
                case typeOfGoal.boolGoal:
                    // Replaces the list with a date-sorted copy, so row i matches list index i.
                    // dateButton_Click and deleteCheckedDates rely on that match through the Tag
                    // values and the child order.
                    item.boolGoalList = new List<boolGoal>(item.boolGoalList.OrderBy(x => x.dayDate));

                    for (int i = 0; i < item.boolGoalList.Count; i++)
                    {
                        tempRow = new RowDefinition();
                        // Auto height lets each row size to its checkbox or button.
                        tempRow.Height = new GridLength(0, GridUnitType.Auto);
                        itemGrid.RowDefinitions.Add(tempRow);

                        tempCh = new CheckBox();
                        tempCh.Tag = i;
                        tempCh.Margin = new Thickness(10);

                        Grid.SetColumn(tempCh, 0);
                        Grid.SetRow(tempCh, i);
                        // Checkboxes start collapsed and appear only through showCheckBoxes.
                        tempCh.Visibility = Visibility.Collapsed;
                        itemGrid.Children.Add(tempCh);

                        tempBut = new Button();
                        text = new TextBlock();
                        text.Width = buttonW;
                        text.FontSize = 24;
                        text.Text = item.boolGoalList[i].dayDate.ToString("dd.MM.yyyy");
                        text.TextAlignment = TextAlignment.Left;
                        text.Margin = new Thickness(10,0,0,0);
                        tempBut.Content = text;
                        tempBut.Margin = new Thickness(10);
                        tempBut.Click += dateButton_Click;
                        // The Tag holds the list index, which dateButton_Click reads back to find
                        // this row's entry.
                        tempBut.Tag = i;
                        Grid.SetColumn(tempBut, 1);
                        Grid.SetRow(tempBut, i);
                        itemGrid.Children.Add(tempBut);
                    }
                    break;
                case typeOfGoal.numberGoal:
                    // Same layout as the bool case, built over the date-sorted number entries.
                    item.numberGoalList = new List<numberGoal>(item.numberGoalList.OrderBy(x => x.dayDate));

                    for (int i = 0; i < item.numberGoalList.Count; i++)
                    {
                        tempRow = new RowDefinition();
                        tempRow.Height = new GridLength(0, GridUnitType.Auto);
                        itemGrid.RowDefinitions.Add(tempRow);

                        tempCh = new CheckBox();
                        tempCh.Tag = i;
                        tempCh.Margin = new Thickness(10);

                        Grid.SetColumn(tempCh, 0);
                        Grid.SetRow(tempCh, i);
                        tempCh.Visibility = Visibility.Collapsed;
                        itemGrid.Children.Add(tempCh);

                        tempBut = new Button();
                        text = new TextBlock();
                        text.Width = buttonW;
                        text.FontSize = 24;
                        text.Text = item.numberGoalList[i].dayDate.ToString("dd.MM.yyyy");
                        text.TextAlignment = TextAlignment.Left;
                        text.Margin = new Thickness(10, 0, 0, 0);
                        tempBut.Content = text;
                        tempBut.Margin = new Thickness(10);
                        tempBut.Click += dateButton_Click;
                        tempBut.Tag = i;
                        Grid.SetColumn(tempBut, 1);
                        Grid.SetRow(tempBut, i);
                        itemGrid.Children.Add(tempBut);
                    }
                    break;
                case typeOfGoal.timeGoal:
                    // Same layout as the bool case, built over the date-sorted time entries.
                    item.timeGoalList = new List<timeGoal>(item.timeGoalList.OrderBy(x => x.dayDate));

                    for (int i = 0; i < item.timeGoalList.Count; i++)
                    {
                        tempRow = new RowDefinition();
                        tempRow.Height = new GridLength(0, GridUnitType.Auto);
                        itemGrid.RowDefinitions.Add(tempRow);

                        tempCh = new CheckBox();
                        tempCh.Tag = i;
                        tempCh.Margin = new Thickness(10);

                        Grid.SetColumn(tempCh, 0);
                        Grid.SetRow(tempCh, i);
                        tempCh.Visibility = Visibility.Collapsed;
                        itemGrid.Children.Add(tempCh);

                        tempBut = new Button();
                        text = new TextBlock();
                        text.Width = buttonW;
                        text.FontSize = 24;
                        text.Text = item.timeGoalList[i].dayDate.ToString("dd.MM.yyyy");
                        text.TextAlignment = TextAlignment.Left;
                        text.Margin = new Thickness(10, 0, 0, 0);
                        tempBut.Content = text;
                        tempBut.Margin = new Thickness(10);
                        tempBut.Click += dateButton_Click;
                        tempBut.Tag = i;
                        Grid.SetColumn(tempBut, 1);
                        Grid.SetRow(tempBut, i);
                        itemGrid.Children.Add(tempBut);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true when the list matching item.Type has no entries, and in that case replaces
        /// itemGrid with an empty Grid. A Type that matches no case also falls through to true.
        /// </summary>
        private bool checkIfGoalIsEmpty()
        {
            switch (item.Type)
            {
                case typeOfGoal.boolGoal:
                    if (item.boolGoalList.Count != 0)
                        return false;
                    break;
                case typeOfGoal.numberGoal:
                    if (item.numberGoalList.Count != 0)
                        return false;
                    break;
                case typeOfGoal.timeGoal:
                    if (item.timeGoalList.Count != 0)
                        return false;
                    break;
            }
            // Gives callers an empty grid object instead of the previous one when there is nothing
            // to show.
            itemGrid = new Grid();
            return true;
        }

        /// <summary>
        /// If clicked, navigate to individual item
        /// </summary>
        private void dateButton_Click(Object sender, RoutedEventArgs e)
        {
            // The Tag is the sorted-list index set while building. It stays valid because the grid
            // is rebuilt whenever the list changes.
            int i = (int)((Button)sender).Tag;
            parameterHelper p = new parameterHelper();
            switch (item.Type)
            {
                case typeOfGoal.boolGoal:
                    p.day = item.boolGoalList[i].dayDate;
                    break;
                case typeOfGoal.numberGoal:
                    p.day = item.numberGoalList[i].dayDate;
                    break;
                case typeOfGoal.timeGoal:
                    p.day = item.timeGoalList[i].dayDate;
                    break;
            }
            // The day plus the goal ID are passed together so dayItemView receives the selected
            // entry's date and its goal.
            p.ID = item.ID;
            ((Frame)Window.Current.Content).Navigate(typeof(dayItemView), p);
        }

        /// <summary>
        /// Show the checkboxes next to dates
        /// </summary>
        public void showCheckBoxes(Button deleteButton, Button checkButton, Button uncheckButton)
        {
            // Index of the last child. With 3 entries there are 6 children, so i = 5. The show
            // loop then visits indices 0 to 4, and the hide loop visits 0, 2 and 4.
            int i = itemGrid.Children.Count - 1;
            if (checkboxesVisible)
            {
                // Stepping by 2 touches only the checkboxes at even indices, which collapses them.
                for (int j = 0; j < i; j += 2)
                {
                    itemGrid.Children[j].Visibility = Visibility.Collapsed;
                }
                checkboxesVisible = false;

                // The delete and check buttons are enabled only while checkboxes are visible, so
                // they act only on visible selections.
                deleteButton.IsEnabled = false;
                checkButton.IsEnabled = false;
                uncheckButton.IsEnabled = false;
            }
            else
            {
                // This loop also visits the odd-index date buttons, which are already visible, so
                // only the checkboxes change state.
                for (int j = 0; j < i; j++)
                {
                    itemGrid.Children[j].Visibility = Visibility.Visible;
                }
                checkboxesVisible = true;

                deleteButton.IsEnabled = true;
                checkButton.IsEnabled = true;
                uncheckButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Delete checked dates
        /// </summary>
        public async Task deleteCheckedDates()
        {
            // Dates are collected first and removed afterwards, so list indices stay aligned with
            // the grid rows while scanning.
            List<DateTime> tempDates = new List<DateTime>();
            switch (item.Type)
            {
                case typeOfGoal.boolGoal:
                    {
                        int j = 0;
                        // i walks the checkboxes (even child indices) and j counts rows. Checkbox
                        // i therefore belongs to list entry j = i / 2.
                        for (int i = 0; i < itemGrid.Children.Count; i += 2)
                        {
                            if (((CheckBox)itemGrid.Children[i]).IsChecked.Value)
                                tempDates.Add(item.boolGoalList[j].dayDate);
                            j++;
                        }
                        for (int i = 0; i < tempDates.Count; i++)
                        {
                            // Single needs exactly one entry with that date and throws if there is
                            // none or more than one.
                            item.boolGoalList.Remove(item.boolGoalList.Single(x => x.dayDate == tempDates[i]));
                        }
                    }
                    break;
                case typeOfGoal.numberGoal:
                    {
                        int j = 0;
                        for (int i = 0; i < itemGrid.Children.Count; i += 2)
                        {
                            if (((CheckBox)itemGrid.Children[i]).IsChecked.Value)
                                tempDates.Add(item.numberGoalList[j].dayDate);
                            j++;
                        }
                        for (int i = 0; i < tempDates.Count; i++)
                        {
                            item.numberGoalList.Remove(item.numberGoalList.Single(x => x.dayDate == tempDates[i]));
                        }
                    }
                    break;
                case typeOfGoal.timeGoal:
                    {
                        int j = 0;
                        for (int i = 0; i < itemGrid.Children.Count; i += 2)
                        {
                            if (((CheckBox)itemGrid.Children[i]).IsChecked.Value)
                                tempDates.Add(item.timeGoalList[j].dayDate);
                            j++;
                        }
                        for (int i = 0; i < tempDates.Count; i++)
                        {
                            item.timeGoalList.Remove(item.timeGoalList.Single(x => x.dayDate == tempDates[i]));
                        }
                    }
                    break;
            }
            // The goal data is saved before the rebuild, so the persisted data and the redrawn
            // grid agree.
            await App.DataModel.saveGoalDataAsync();
            // Rebuilding resorts the list and reassigns the Tags. Checkboxes come back hidden and
            // unchecked.
            itemGridInit();
            // Both grids are new objects after rebuilding, so listeners must be told to pick up
            // the replacements.
            NotifyPropertyChanged("itemGrid");
            NotifyPropertyChanged("addGrid");
        }

        public void checkAllCheckBoxes()
        {
            // With 3 entries (6 children) the bound is 5, so checkboxes 0, 2 and 4 are set. No
            // odd-index button is cast to CheckBox.
            for (int i = 0; i < itemGrid.Children.Count - 1; i += 2)
            {
                ((CheckBox)itemGrid.Children[i]).IsChecked = true;
            }
        }

        public void uncheckAllCheckBoxes()
        {
            // Mirrors checkAllCheckBoxes, clearing every checkbox at an even index.
            for (int i = 0; i < itemGrid.Children.Count - 1; i += 2)
            {
                ((CheckBox)itemGrid.Children[i]).IsChecked = false;
            }
        }

        public bool addDates()
        {
            // The grids are rebuilt and listeners notified only when compileDaysForExistingGoal
            // reports success. The bool result is passed straight back to the caller.
            if (addGridParent.compileDaysForExistingGoal(item))
            {
                // The rebuild also replaces addGrid, which clears the previous selection grid.
                itemGridInit();
                NotifyPropertyChanged("itemGrid");
                NotifyPropertyChanged("addGrid");
                return true;
            }
            return false;
        }

        public void scaleUI()
        {
            // A wider layout than itemGridInit: half the app width for the grid and width/2.5 for
            // the text. For example, 1200 gives a 600 grid and 480 for the text.
            itemGrid.Width = App.width / 2.0;
            double buttonW = App.width / 2.5;
            // Starting at 1 and stepping by 2 visits only the date buttons, whose Content is the
            // TextBlock set during building.
            for (int i = 1; i < itemGrid.Children.Count; i += 2)
            {
                ((TextBlock)((Button)itemGrid.Children[i]).Content).Width = buttonW;
            }
        }
    }
}
