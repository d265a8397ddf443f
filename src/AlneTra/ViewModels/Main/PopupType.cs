/*
 * Two popup layouts; TextAndImage is zero, so it is the default value.
 */
namespace AlneTra.ViewModels.Main
{
    public enum PopupType
    {
        TextAndImage = 0,
        Image = 1,
    }
}
