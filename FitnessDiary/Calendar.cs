/*
 * Builds a month view as a XAML Grid of day numbers, each covered by a transparent button, then
 * raises property-change notifications so bound UI picks up the new grid and the month-and-year
 * caption. calendarInit keeps the displayed month in now between calls, so each call moves
 * relative to the one before. Clicking a day navigates the current frame to MainPage and passes
 * that day's date.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Windows.ApplicationModel.Resources;
using Windows.Globalization;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using System.ComponentModel;                                                    
using WinRTXamlToolkit.Controls.DataVisualization.Charting;
using Windows.UI.ViewManagement;
using FitnessDiary;


namespace FitnessDiary
{
    public class Calendar : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the displayed month across calendarInit calls and is the base for relative month
        /// shifts.
        /// </summary>
        private DateTime now { get; set; }
        /// <summary>
        /// Column of day 1 in the first row, which is also the count of empty leading cells.
        /// </summary>
        private int startOfMonth { get; set; }
        private int daysInMonth { get; set; }
        public Windows.UI.Xaml.Controls.Grid calendarGrid { get; set; }
        public string dateString { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            { PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        }

        //funkcja tworzaca kalendarz
        public void calendarInit(int change)
        {
            calendarGrid = new Grid();
            dateString = "";

            calendarGrid.ColumnDefinitions.Clear();
            calendarGrid.RowDefinitions.Clear();
            calendarGrid.Children.Clear();

            // Each of the seven columns is App.width/12 wide, and rows are 1.75 times shorter. For
            // example, a width of 1200 gives cells 100 wide and 57 high.
            double colSize = Math.Round(App.width / 12), height = Math.Round(colSize / 1.75);                                   // wymiary komorki kalendarza

            //Uaktualnie daty
            if (change == 0) now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            // A change of 0 resets to today, 42 rebuilds the month already shown, and any other
            // value moves by that many months. AddMonths clamps the day, so the 31st plus one
            // month lands on the last day of a shorter month.
            if (change != 0 && change != 42) now = now.AddMonths(change);
            // DayOfWeek counts Sunday as 0. Adding 6 mod 7 makes Monday 0 and Sunday 6, and the
            // startDay setting then shifts that. For example, a month starting on Sunday gives 6,
            // and with startDay 1 it becomes 7, which the next line wraps to 0.
            startOfMonth = (((int)(new DateTime(now.Year, now.Month, 1).DayOfWeek) + 6) % 7) + App.currentSettings._settings.startDay;     // obliczenie wartosci przesuniecia pierwszego dnia 
            if (startOfMonth == 7) startOfMonth = 0;
            daysInMonth = DateTime.DaysInMonth(now.Year, now.Month);
            // Total cells needed, which picks the row count. For example, offset 5 plus 31 days is
            // 36, so six rows; offset 0 with 28 days fits in four.
            int allDays = startOfMonth + daysInMonth;
            int rows = 0;

            //Kreator kalendarza

            if (allDays < 29)
            { calendarGrid.Height = 4 * colSize; rows = 4; }

            else if (allDays < 36)
            { calendarGrid.Height = 5 * colSize; rows = 5; }
    
            else
            { calendarGrid.Height = 6 * colSize; rows = 6; }

            //Tworzenie wierszy
            for (int i = 0; i < rows; i++)
            {
                RowDefinition rowCL = new RowDefinition();
                rowCL.Height = new GridLength(height);
                calendarGrid.RowDefinitions.Add(rowCL);
            }

            //Tworzenie kolumn
            for (int i = 0; i < 7; i++)
            {
                ColumnDefinition colCL = new ColumnDefinition();
                colCL.Width = new GridLength(colSize);
                calendarGrid.ColumnDefinitions.Add(colCL);
            }

            //  Wyznaczanie dzisiejszej daty do wyroznienia
            int today = 0;
            // Outside the current month, today stays 0, which matches no day. now.Day may have
            // been clamped by AddMonths, so today's day is taken from the clock.
            if (DateTime.Now.Year == now.Year && DateTime.Now.Month == now.Month) today = DateTime.Now.Day;

            //Okreslanie wspolrzednych w poszczegoolnych komorkach
            for (int day = 1, col = startOfMonth, row = 0; day <= daysInMonth; day++)
            {
                TextBlock t = new TextBlock();
                Grid.SetColumn(t, col);
                Grid.SetRow(t, row);
                t.Text = day.ToString();
                t.FontSize = 30;
                t.HorizontalAlignment = Windows.UI.Xaml.HorizontalAlignment.Center;
                t.VerticalAlignment = Windows.UI.Xaml.VerticalAlignment.Center;
                calendarGrid.Children.Add(t);

                // The button shares the text's cell and is added after it, so it draws on top and
                // takes the clicks. Opacity 0 hides it while keeping it clickable, and 0.8 marks
                // today.
                Button b = new Button();
                Grid.SetColumn(b, col);
                Grid.SetRow(b, row);
                if (day == today) b.Opacity = 0.8;
                else b.Opacity = 0;
                b.MinHeight = height;
                b.MaxHeight = height;
                b.MinWidth = colSize;
                b.MaxWidth = colSize;
                b.Click += new RoutedEventHandler(dateButton_Click);
                // Carries this cell's date to dateButton_Click, which passes it to MainPage.
                b.Tag = new DateTime(now.Year, now.Month, day);
                calendarGrid.Children.Add(b);

                // After the last column, move to the first column of the next row.
                if (col == 6)
                {
                    col = 0;
                    row++;
                }
                else col++;
            }

            //Tworzenie nazwy miesiaca i roku
            var resourceLoader = ResourceLoader.GetForCurrentView();
            string[] month = { resourceLoader.GetString("CALENDAR_January"), resourceLoader.GetString("CALENDAR_February"), resourceLoader.GetString("CALENDAR_March"), resourceLoader.GetString("CALENDAR_April"),
                 resourceLoader.GetString("CALENDAR_May"), resourceLoader.GetString("CALENDAR_June"), resourceLoader.GetString("CALENDAR_July"), resourceLoader.GetString("CALENDAR_August"),
                 resourceLoader.GetString("CALENDAR_September"), resourceLoader.GetString("CALENDAR_October"), resourceLoader.GetString("CALENDAR_November"), resourceLoader.GetString("CALENDAR_December") };
            // Month is 1-based and the array is 0-based; " yyyy" appends a space and the year.
            dateString = month[now.Month - 1];
            dateString += now.ToString(" yyyy");

            // Raised only after both values are rebuilt, since calendarGrid is a new instance on
            // every call and bindings must fetch it again.
            NotifyPropertyChanged("dateString");
            NotifyPropertyChanged("calendarGrid");
        }

        //pzo nacisnciu przechodzi na MainPage
        public void dateButton_Click(object sender, RoutedEventArgs e)
        {
            (Window.Current.Content as Frame).Navigate(typeof(MainPage), ((Button)sender).Tag);
        }
    }
}
