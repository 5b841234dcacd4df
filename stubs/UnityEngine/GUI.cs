// Stand-in of the Unity engine for running these scripts here, in place of its renderer: each
// OnGUI pass records what it draws in Engine.draws, and buttons answer the host's pointer.
using System.Collections.Generic;

namespace UnityEngine
{
	// One thing drawn: its kind, its style or texture name, where, and its rotation in degrees.
	public record Draw(string kind, string name, Rect rect, float rotation);

	public static class GUI
	{
		public static Matrix4x4 matrix;

		// True in the frame a tap lands inside it.
		public static bool Button(Rect position, string text, GUIStyle style) =>
			Add("Button", style.name, position) && Input.up && position.Contains(Input.pointer);

		// True in every frame the pointer is held inside it.
		public static bool RepeatButton(Rect position, string text, GUIStyle style) =>
			Add("RepeatButton", style.name, position) && Input.held && position.Contains(Input.pointer);

		public static void Box(Rect position, string text) => Add("Box", text, position);

		public static void Label(Rect position, Texture image) => Add("Label", image.name, position);

		public static void DrawTexture(Rect position, Texture image) => Add("Texture", image.name, position);

		static bool Add(string kind, string name, Rect position)
		{
			Engine.drawing.Add(new Draw(kind, name, position, matrix.rotation));
			return true;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) => GUI.matrix.rotation += angle;
	}

	public class GUIStyle
	{
		public string name;
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
