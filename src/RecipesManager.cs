using System.Collections.Generic;
using LanleTix;

public class RecipesManager : Singleton<RecipesManager>
{
	/// <summary>
	/// The day's time of the service, as the save thumbnail shows it.
	/// </summary>
	public float ServeTime => TimeManager.Me.dayTime;

	public List<Recipe> currentRecipes = new List<Recipe>();

	public class Recipe
	{
		public ISaveable SaveYourself()
		{
			return new EmptySave();
		}
	}
}
