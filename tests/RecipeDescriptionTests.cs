/*
 * Checks recipe text building without a scene: an InstructionPart turns a localized sentence into
 * text with its x values in orange colour tags, plus prefix, coloured suffixes and language rules,
 * and a RecipeDescription joins its components' text between dashed lines. The assembly attribute
 * turns off parallel runs for every test class here, so tests that share static state such as
 * GameManager flags, the language or HOME never overlap.
 */
using System.Collections.Generic;
using RecipeDescriptions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RecipeDescriptionTests
{
	/// <summary>
	/// Every x value is given orange and the suffix arrays are empty, so tests set only what they
	/// check.
	/// </summary>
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

		// Reload builds the component text that ToString then lays out as name, dashed line,
		// instructions and another dashed line.
		component.Reload();

		string line = "\n---------------------------------------------------------------------\n";
		Assert.Equal("Tomato soup" + line + "Boil the <color=#DB8919FF>tomatoes</color> in <color=#DB8919FF>salted water</color> for 5 min. " + line, recipe.ToString());
	}

	[Fact]
	public void SuffixesRussianUnitsAndChineseFullStops()
	{
		var part = Part("recipe_boil", TextColor.Green, "ingredient_tomatoes");
		part.Prefix = "1) ";
		part.Suffixes = new[] { "!", "?" };
		part.SuffixesColors = new[] { TextColor.Grey, TextColor.Normal };
		part.AddNewLine = true;
		// The prefix stays outside the green tag, each suffix gets its own colour except the
		// Normal one, the second placeholder stays [x] with no value for it, and AddNewLine ends
		// the text with a newline.
		Assert.Equal("1) <color=#008000FF>Boil the <color=#DB8919FF>tomatoes</color> in [x] for 5 min.</color><color=#BDBDBDFF>!</color>? \n", part.GenerateFormattedText());
		try
		{
			// The language is static, so the finally sets English back for later tests even when
			// an assertion fails.
			Localization.language = "Russian";
			Assert.Equal("Add [1 кг], [200 г], [2 л], [300 мл], [5 мин], [10 с]. ", Part("Add [1 kg], [200 g], [2 l], [300 ml], [5 min], [10 s].", TextColor.Normal).GenerateFormattedText());
			Localization.language = "Chinese";
			Assert.Equal("Cut。 Serve。 ", Part("Cut. Serve.", TextColor.Normal).GenerateFormattedText());
		}
		finally
		{
			Localization.language = "English";
		}
	}
}
