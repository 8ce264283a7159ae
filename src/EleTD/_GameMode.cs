/*
 * Two game modes, with Classic as the default zero value.
 */
namespace EleTD
{
    public enum _GameMode
    {
        Classic,
        Express
    }
}
