/*
 * A plain name and numeric state pair with no change notification.
 */
namespace FitnessDiary
{
    public class boolHelper
    {
        public string name { get; set; }
        public double state { get; set; }
    }
}
