/*
 * The kinds of span a DateRange can have; None marks a default range.
 */
namespace CommonLibrary
{
    public enum RangeType
    {
        None,
        Day,
        Mounth,
        Year
    }
}
