// Stand-in for UnityEngine.LayerMask (engine): a 32-bit layer mask; layer names are Unity's built-in ones, and other
// names get the next free user layer (8..31) the first time they are asked for.

namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		static readonly string[] s_Names = new string[32];
		static LayerMask()
		{
			s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
		}

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer > 31) return "";
			lock (s_Names) return s_Names[layer] ?? "";
		}
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (s_Names)
			{
				for (int i = 0; i < 32; i++) if (s_Names[i] == layerName) return i;
				for (int i = 8; i < 32; i++) if (s_Names[i] == null) { s_Names[i] = layerName; return i; }
			}
			return -1;
		}
		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null) return 0;
			int mask = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l != -1) mask |= 1 << l;
			}
			return mask;
		}
	}
}
