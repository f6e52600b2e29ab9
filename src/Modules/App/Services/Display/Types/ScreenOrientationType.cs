
/*
 * Numbers screen orientations, with Landscape4x3 separate from Landscape and None at 0.
 */
namespace Modules.App.Services.Display.Types
{
    public enum ScreenOrientationType
    {
        None = 0,
        Portrait = 1,

        Landscape = 2,
        Landscape4x3 = 3
    }
}
