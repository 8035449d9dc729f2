namespace RecipeDescriptions
{
    /// <summary>
    /// Used by the editor tools only, which are not part of this program.
    /// </summary>
    public enum IdType { }
}
