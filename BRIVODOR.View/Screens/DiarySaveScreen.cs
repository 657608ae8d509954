namespace _BRIVODOR.View.Screens
{
    /// <summary>
    /// The plain white form that DiaryLoadOverlay shows for half a second; the overlay sets its look.
    /// </summary>
    public class DiarySaveScreen : System.Windows.Forms.Form
    {
    }
}
