using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Measures TextMesh text and breaks text into lines that fit a width.
/// </summary>
public static class TextBoundsHelper
{
	public static float GetTextMeshWidth(TextMesh textMesh)
	{
		return textMesh.renderer.bounds.size.x;
	}

	/// <summary>
	/// Breaks the text at spaces, or between characters in a word too long for a line, measuring
	/// each trial line on the textMesh (which is left holding the last one). Keeps up to maxLines lines.
	/// </summary>
	public static string GetTextInBounds(TextMesh textMesh, string text, float maxWidth, int maxLines = int.MaxValue)
	{
		List<string> lines = new List<string>();
		string line = string.Empty;
		int i = 0;
		while (i < text.Length && lines.Count < maxLines)
		{
			char c = text[i];
			if (c == '\n')
			{
				lines.Add(line);
				line = string.Empty;
				i++;
				continue;
			}
			textMesh.text = line + c;
			if (line.Length == 0 || GetTextMeshWidth(textMesh) <= maxWidth)
			{
				line += c;
				i++;
				continue;
			}
			int space = line.LastIndexOf(' ');
			if (c == ' ')
			{
				lines.Add(line);
				line = string.Empty;
				i++;
			}
			else if (space > 0)
			{
				lines.Add(line.Substring(0, space));
				line = line.Substring(space + 1);
			}
			else
			{
				lines.Add(line);
				line = string.Empty;
			}
		}
		if (line.Length > 0 && lines.Count < maxLines)
		{
			lines.Add(line);
		}
		return string.Join("\n", lines.ToArray());
	}
}
