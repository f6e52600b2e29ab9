/*
 * Three narrative values; None is zero, the default for an unset enum field.
 */
namespace Modules.UI.Popups.LevelTarget
{
	public enum PopupLevelTargetNarrative
	{
		None = 0,
		LORVOZA = 1,
		Sophie = 2
	}
}
