/*
 * Lets code compare AppointmentItem.BodyFormat with names instead of bare numbers.
 */
namespace ELDETEC.BO.Writer
{
    /// <summary>AppointmentItem.BodyFormat values.</summary>
    public class BodyFormat
    {
        public const int PLAIN_TEXT = 0;
        public const int HTML = 1;
        public const int RTF = 2;
    }
}
