/*
 * Records which of the seven colors are enabled and, through static settings, shifts color ids
 * around a cycle of the first six while isChangeColor is on. Color ids are 1-based and use slot
 * color - 1 in activeColors; ids 0 and MAX_COLORS are never shifted.
 */
namespace m3core.v3.cmp {
  public class PaletteConfig {
    public static bool isChangeColor;
    public static int COLOR_PALETTE_INDENT = 1;
    public static int MAX_COLORS = 7;
    public static int DEF_MAX_COLORS = 6;

    public bool[] activeColors;

    public PaletteConfig () {
      defaultSettings();
    }



    /// <summary>
    /// Shifts ids 1 to 6 up by the indent and wraps past DEF_MAX_COLORS. With an indent of 1, 3
    /// becomes 4, and 6 becomes 7 and then wraps to 1.
    /// </summary>
    public static int convertColorWithIndent (int color)
    {
      if (isChangeColor == false) {
        return color;
      }

      if (color == MAX_COLORS) {
        return color;
      }
      else if (color == 0) {
        return 0;
      }

      color = color + COLOR_PALETTE_INDENT;

      if (color > DEF_MAX_COLORS) {
        color = color - DEF_MAX_COLORS;
      }
      
      return color;
    }

    /// <summary>
    /// Undoes convertColorWithIndent: adding DEF_MAX_COLORS - indent and wrapping is the same as
    /// shifting down by the indent, so 1 becomes 6 and 4 becomes 3.
    /// </summary>
    public static int covertColorWithoutIndent (int color)
    {
      if (isChangeColor == false) {
        return color;
      }

      if (color == MAX_COLORS) {
        return color;
      }
      else if (color == 0) {
        return 0;
      }


      color = color + (DEF_MAX_COLORS - COLOR_PALETTE_INDENT);

      if (color > DEF_MAX_COLORS) {
        color = color - DEF_MAX_COLORS;
      }

      return color;
    }

    public void defaultSettings ()
    {
      activeColors = new bool[MAX_COLORS];

      for (int i = 0; i < MAX_COLORS; i++) {
        activeColors[i] = true;
      }
    }

    // Для работы с обратной совместимостью
    public void adaptationData ()
    {
      // Slots added for new colors default to false, so those colors start inactive.
      if (activeColors.Length < MAX_COLORS) {
        bool[] newActiveColors = new bool[MAX_COLORS];

        for (int i = 0; i < activeColors.Length; i++) {
          newActiveColors[i] = activeColors[i];
        }

        activeColors = newActiveColors;
      }
    }
    
    public int calcNumberActiveColors ()
    {
      int count = 0;

      for (int i = 0; i < MAX_COLORS; i++) {
        if (activeColors[i]) {
          count++;
        }
      }

      return count;
    }

    public bool isActiveColor (int color)
    {
      if (color == 0 || color > MAX_COLORS) {
        return false;
      }

      return activeColors[color - 1];
    }

    /// <summary>
    /// Returns the 1-based ids of the active colors in order; if slots 0 and 2 are active the
    /// result is [1, 3].
    /// </summary>
    public int[] getArrayColors ()
    {
      int[] colors = new int[calcNumberActiveColors()];
      int n = 0;

      for (int i = 0; i < MAX_COLORS; i++) {
        if (activeColors[i]) {
          colors[n] = i + 1;
          n++;
        }
      }

      return colors;
    }
  }
}
