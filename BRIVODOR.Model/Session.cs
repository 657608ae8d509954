/*
 * Holds a session's description and number, both set by the constructor and freely changeable
 * afterwards.
 */
namespace _BRIVODOR.Model
{
    public class Session
    {
        public string Description { get; set; }
        public int Number { get; set; }

        public Session(string description, int number)
        {
            this.Description = description;
            this.Number = number;
        }

    }//Session
}
