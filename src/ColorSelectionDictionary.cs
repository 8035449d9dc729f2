/*
 * Dictionary from TextColor to string, marked serializable, in the recipe descriptions namespace.
 */
using System;
using System.Collections.Generic;

namespace RecipeDescriptions
{
    [Serializable]
    public class ColorSelectionDictionary : Dictionary<TextColor, string>
    {
    }
}
