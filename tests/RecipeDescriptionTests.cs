using System.Collections.Generic;
using RecipeDescriptions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RecipeDescriptionTests
{
	static InstructionPart Part(string locId, TextColor color, params string[] xValues)
	{
		var colors = new TextColor[xValues.Length];
		for (int i = 0; i < colors.Length; i++)
			colors[i] = TextColor.Orange;
		return new InstructionPart { LocId = locId, ColorType = color, XValues = xValues, XValuesColors = colors, Suffixes = new string[0], SuffixesColors = new TextColor[0] };
	}

	[Fact]
	public void ComponentTextFillsColouredPlaceholdersFromLocalizedWords()
	{
		var component = new RecipeComponent { ComponentNameId = "recipe_tomato_soup", Instructions = new List<InstructionPart> { Part("recipe_boil", TextColor.Normal, "ingredient_tomatoes", "ingredient_salted ingredient_water") } };
		var recipe = UnityEngine.ScriptableObject.CreateInstance<RecipeDescription>();
		recipe.RecipeComponents = new List<RecipeComponent> { component };

		component.Reload();

		string line = "\n---------------------------------------------------------------------\n";
		Assert.Equal("Tomato soup" + line + "Boil the <color=#DB8919FF>tomatoes</color> in <color=#DB8919FF>salted water</color> for 5 min. " + line, recipe.ToString());
	}
}
