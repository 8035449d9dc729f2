/*
 * Four colour choices, with Normal pinned to zero so it is the default value.
 */
namespace RecipeDescriptions
{
    public enum TextColor { Normal = 0, Orange, Green, Grey }
}
