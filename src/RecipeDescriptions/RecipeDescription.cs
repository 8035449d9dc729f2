/*
 * Builds rich-text recipe instructions for display. A RecipeDescription asset holds components,
 * and each component's Reload joins the formatted text of its instruction parts into
 * TextInstruction. ToString then joins each component's localized name and that cached text
 * between dashed separators. Formatting wraps localized text and placeholder values in color tags
 * from the shared Colors table, and adjusts units or punctuation for some languages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
namespace RecipeDescriptions
{
    [CreateAssetMenu]
    public class RecipeDescription : ScriptableObject
    {
        /// <summary>
        /// Hex RGBA values, inserted right after "&lt;color=#".
        /// </summary>
        public static ColorSelectionDictionary Colors = new ColorSelectionDictionary
        {
            {TextColor.Normal, "D7D7D7FF" },
            {TextColor.Orange, "DB8919FF" },
            {TextColor.Green, "008000FF" },
            {TextColor.Grey, "BDBDBDFF"}
        };

        public List<RecipeComponent> RecipeComponents;

        /// <summary>
        /// Uses the cached TextInstruction, so the output reflects Instructions only after Reload
        /// has run.
        /// </summary>
        public override string ToString()
        {
            string result = string.Empty;

            foreach(RecipeComponent r in RecipeComponents)
            {
                result += Localization.Get(r.ComponentNameId);
                result += "\n---------------------------------------------------------------------\n";
                result += r.TextInstruction;
                result += "\n---------------------------------------------------------------------\n";
            }

            return result;
        }
    }

    [Serializable]
    public class RecipeComponent
    {
        public string ComponentNameId;
        public int editorNameKey;
        public List<InstructionPart> Instructions;
        [ReadOnly]
        public string TextInstruction;

        public void Reload()
        {
            StringBuilder result = new StringBuilder();

            Instructions.ForEach(delegate (InstructionPart i)
            {
                result.Append(i.GenerateFormattedText());
            });

            TextInstruction = result.ToString();
        }
    }

    [Serializable]
    public class InstructionPart
    {
        public string LocId;
        public IdType editorLocType;
        public int editorLocKey;
        public string Prefix;
        public string[] Suffixes;
        public bool AddNewLine;
        public TextColor ColorType;
        public TextColor[] SuffixesColors;
        public string[] XValues;
        public TextColor[] XValuesColors;

        /// <summary>
        /// Output order is Prefix, the localized LocId text (colored unless Normal) with
        /// placeholders filled in, each suffix in its own color, a space, and an optional newline.
        /// </summary>
        public string GenerateFormattedText()
        {
            StringBuilder text = new StringBuilder();

            text.Append(Prefix);
            int currentWord = 0;
            string finalText = Localization.Get(LocId);

            // The Normal colour means no tag; an empty localized string gets no tag either, so no
            // empty color pair is emitted.
            if (ColorType != TextColor.Normal && finalText.Length > 0)
            {
                text.Append("<color=#" + RecipeDescription.Colors[ColorType] + ">");
            }

            // Each "[x...]" placeholder is replaced, in order, by the next XValues entry: the
            // entry is split on whitespace, each word is localized, and the words are joined by
            // spaces and wrapped in that entry's color. Example: "Add [x] now" with XValues
            // {"salt"} becomes "Add <color=#…>localized salt</color> now". Placeholders beyond the
            // number of values stay as they are.
            while(finalText.Contains("[x") && currentWord < XValues.Length)
            {
                string[] xs = XValues[currentWord].Split();

                string parsedX = "<color=#" + RecipeDescription.Colors[XValuesColors[currentWord]] + ">";

                for(int i = 0; i < xs.Length; i++)
                {
                    parsedX += Localization.Get(xs[i]);
                    if(i != xs.Length - 1)
                    {
                        parsedX += " ";
                    }
                }

                parsedX += "</color>";
                
                int start = finalText.IndexOf("[x");
                // A placeholder runs to the first ']' after it, and both brackets are removed
                // along with it.
                int end = finalText.IndexOf("]", start);
                finalText = finalText.Remove(start, end - start + 1);
                finalText = finalText.Insert(start, parsedX);

                currentWord++;
            }

            text.Append(finalText);
            if (ColorType != TextColor.Normal && finalText.Length > 0)
            {
                text.Append("</color>");
            }

            // SuffixesColors is indexed alongside Suffixes, so it needs at least as many entries.
            for(int i = 0; i < Suffixes.Length; i++)
            {
                if(SuffixesColors[i] != TextColor.Normal)
                {
                    text.Append("<color=#" + RecipeDescription.Colors[SuffixesColors[i]] + ">");
                }
                text.Append(Suffixes[i]);
                if (SuffixesColors[i] != TextColor.Normal)
                {
                    text.Append("</color>");
                }
            }

            text.Append(" ");

            if (AddNewLine)
            {
                text.Append("\n");
            }

            text.Replace("~[", "[~");

            if(Localization.language == "Russian")
            {
                // "kg]" and "ml]" are replaced before the "g]" and "l]" rules, so they don't
                // become "kг]" or "mл]".
                text.Replace("s]", "с]");
                text.Replace("min]", "мин]");
                text.Replace("kg]", "кг]");
                text.Replace("g]", "г]");
                text.Replace("ml]", "мл]");
                text.Replace("l]", "л]");
            }
            else if (Localization.language == "Chinese")
            {
                // Every period in the whole output becomes the ideographic full stop, including
                // any in the prefix or suffixes.
                text.Replace(".", "。");
            }

            return text.ToString();
        }
    }

}
