/*
 * Copies the assigned recipe description's text into the Text component on the same object every
 * frame, in the editor as well as in play mode, so asset changes show without entering play mode.
 */
using UnityEngine;



[ExecuteInEditMode]
public class DisplayDescription : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Text txtDisplayed;
    [SerializeField]
    private RecipeDescriptions.RecipeDescription recipeDescription;
    private void OnEnable()
    {
        txtDisplayed = GetComponent<UnityEngine.UI.Text>();
    }

    void Update()
    {
        if(txtDisplayed != null && recipeDescription != null)
        {
            txtDisplayed.text = recipeDescription.ToString();
        }
    }
}
