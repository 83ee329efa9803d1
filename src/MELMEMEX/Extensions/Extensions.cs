/*
 * Extension helpers for Unity objects: child-component lookups that leave out the object's own
 * component, alpha and color setters for sprites and UI graphics, hex-string to Color parsing, and
 * single-axis setters for positions, scales and vectors. Unity's position, scale and color
 * properties return struct copies, so each setter reads the value, changes one field and assigns
 * it back.
 */
using System;
using System.Globalization;
using UnityEngine.UI;
using UnityEngine;

namespace MELMEMEX.Extensions
{
	public static class GameObjectExtensions
	{
		/// <summary>
		/// Calls go.SetActive(true) and immediately calls go.SetActive(false).
		/// </summary>
		public static void AwakeAndDeactivate(this GameObject go)
		{
			// Awake runs on components the first time their object becomes active, so this leaves
			// the object inactive but with its components initialized.
			go.SetActive(true);
			go.SetActive(false);
		}


		/// <summary>
		/// GetComponentsInChildren also returns the object's own component; this removes the one
		/// GetComponent finds.
		/// </summary>
		public static T[] GetOnlyComponentsInChildren<T>(this GameObject go, bool includeInactive = false) where T : Component
		{
			T[] all = go.GetComponentsInChildren<T>(includeInactive);
			int len = all.Length;

			if (len == 0)
				return all;

			T t = go.GetComponent<T>();

			if (t == null)
				return all;

			// Drops the last slot, then shifts every entry after the object's own component left
			// by one and puts the saved last entry in the freed end slot. Example: [self, B, C]
			// becomes [B, C]; if self was the last entry, nothing shifts.
			T last = all[all.Length - 1];
			len--;
			Array.Resize(ref all, len);

			bool isIn = false;

			for (int i = 0; i < len; i++)
			{
				if (all[i] == t)
					isIn = true;

				if (isIn)
				{
					if (i < len - 1)
						all[i] = all[i + 1];
					else
						all[i] = last;
				}
			}

			return all;
		}

		public static T GetOnlyComponentInChildren<T>(this GameObject go, bool includeInactive = false) where T : Component
		{
			// Returns the first match whose transform is not the object's own, or null if there is
			// none.
			return Array.Find(go.GetComponentsInChildren<T>(includeInactive), c => c.transform != go.transform);
		}
	}

	public static class SpriteExtensions
	{
		public static void SetAlpha(this SpriteRenderer t, float alpha)
		{
			Color c = t.color;
			c.a = alpha;
			t.color = c;
		}

		public static void SetColor(this SpriteRenderer t, Color color, float alpha)
		{
			color.a = alpha;
			t.color = color;
		}
	}

	public static class StringExtensions
	{
		public static bool IsNullOrEmpty(this string s, bool trimSpaces = true)
		{
			if(s == null)
				return true;

			return trimSpaces ? s.Trim().Length == 0 : s.Length == 0;
		}

		public static Color HexToColor(this string hex)
		{
			if (hex.IsNullOrEmpty(true))
				throw new UnityException("hex string is Null or Empty!" + hex);

			if (hex[0] == '#')
				hex = hex.Substring(1);

			int length = hex.Length;
			// Fewer than six digits is read as shorthand with one digit per channel; otherwise two
			// digits per channel. Alpha is read only for length 4 or 8, else it is 1.
			bool shorthand = length < 6;

			if (shorthand)
			{
				// A shorthand digit d becomes d*16 + d before dividing by 255, so 'F' gives 255
				// and '8' gives 136: '#F80' gives red 1, green 136/255, blue 0.
				float r1 = (HexToInt(hex[0]) + (HexToInt(hex[0]) * 16)) / 255f;
				float g1 = (HexToInt(hex[1]) + (HexToInt(hex[1]) * 16)) / 255f;
				float b1 = (HexToInt(hex[2]) + (HexToInt(hex[2]) * 16)) / 255f;
				float a1 = length == 4 ? (HexToInt(hex[3]) + (HexToInt(hex[3]) * 16)) / 255f : 1.0f;
				return new Color(r1, g1, b1, a1);
			}

			// Each pair is the high digit times 16 plus the low digit: 'FF8000' gives red 255/255,
			// green 128/255, blue 0.
			float r = (HexToInt(hex[1]) + (HexToInt(hex[0]) * 16)) / 255f;
			float g = (HexToInt(hex[3]) + (HexToInt(hex[2]) * 16)) / 255f;
			float b = (HexToInt(hex[5]) + (HexToInt(hex[4]) * 16)) / 255f;
			float a = length == 8 ? (HexToInt(hex[7]) + (HexToInt(hex[6]) * 16)) / 255f : 1.0f;
			return new Color(r, g, b, a);
		}

		private static int HexToInt(char hexVal)
		{
			return int.Parse(hexVal.ToString(), NumberStyles.HexNumber);
		}
	}

	public static class TransfromExtensions
	{
		public static void SetX(this Transform t, float value)
		{
			// position returns a struct copy, so the changed copy must be assigned back for the
			// transform to move; the other setters here follow the same pattern.
			Vector3 p = t.position;
			p.x = value;
			t.position = p;
		}

		public static void SetY(this Transform t, float value)
		{
			Vector3 p = t.position;
			p.y = value;
			t.position = p;
		}

		public static void SetZ(this Transform t, float value)
		{
			Vector3 p = t.position;
			p.z = value;
			t.position = p;
		}

		public static void SetLocalX(this Transform t, float value)
		{
			Vector3 p = t.localPosition;
			p.x = value;
			t.localPosition = p;
		}

		public static void SetLocalY(this Transform t, float value)
		{
			Vector3 p = t.localPosition;
			p.y = value;
			t.localPosition = p;
		}

		public static void SetLocalZ(this Transform t, float value)
		{
			Vector3 p = t.localPosition;
			p.z = value;
			t.localPosition = p;
		}

		public static void SetLocalScale(this Transform t, float value)
		{
			t.localScale = new Vector3(value, value, value);
		}

		public static void SetLocalScaleX(this Transform t, float value)
		{
			Vector3 p = t.localScale;
			p.x = value;
			t.localScale = p;
		}

		public static void SetLocalScaleY(this Transform t, float value)
		{
			Vector3 p = t.localScale;
			p.y = value;
			t.localScale = p;
		}

		public static void SetLocalScaleZ(this Transform t, float value)
		{
			Vector3 p = t.localScale;
			p.z = value;
			t.localScale = p;
		}
	}

	public static class UIExtensions
	{
		public static void SetAlpha(this Image img, float alpha)
		{
			Color c = img.color;
			c.a = alpha;
			img.color = c;
		}

		public static void SetColor(this Image img, Color color, float alpha)
		{
			color.a = alpha;
			img.color = color;
		}

		public static void SetAlpha(this RawImage t, float alpha)
		{
			Color c = t.color;
			c.a = alpha;
			t.color = c;
		}

		public static void SetColor(this RawImage t, Color color, float alpha)
		{
			color.a = alpha;
			t.color = color;
		}

		public static void SetAnchoredPosX(this RectTransform t, float value)
		{
			// The Vector2 anchoredPosition widens to a Vector3 here and narrows back on
			// assignment, so the z of p is dropped.
			Vector3 p = t.anchoredPosition;
			p.x = value;
			t.anchoredPosition = p;
		}

		public static void SetAnchoredPosY(this RectTransform t, float value)
		{
			Vector3 p = t.anchoredPosition;
			p.y = value;
			t.anchoredPosition = p;
		}

		public static void SetAlpha(this Text t, float alpha)
		{
			Color c = t.color;
			c.a = alpha;
			t.color = c;
		}

		public static void SetColor(this Text t, Color color, float alpha)
		{
			color.a = alpha;
			t.color = color;
		}
	}

	public static class VectorExtensions
	{
		/// <summary>
		/// Vectors are passed by value, so these return a changed copy and leave the caller's
		/// vector as it is unless the result is assigned.
		/// </summary>
		public static Vector2 SetX(this Vector2 v, float val)
		{
			v.x = val;
			return v;
		}

		public static Vector2 SetY(this Vector2 v, float val)
		{
			v.y = val;
			return v;
		}

		public static Vector2 Round(this Vector2 v)
		{
			return new Vector2(Mathf.Round(v.x), Mathf.Round(v.y));
		}

		public static Vector2 Floor(this Vector2 v)
		{
			return new Vector2(Mathf.Floor(v.x), Mathf.Floor(v.y));
		}

		public static Vector3 SetX(this Vector3 v, float value)
		{
			v.x = value;
			return v;
		}

		public static Vector3 SetY(this Vector3 v, float value)
		{
			v.y = value;
			return v;
		}

		public static Vector3 SetZ(this Vector3 v, float value)
		{
			v.z = value;
			return v;
		}
	}
}
