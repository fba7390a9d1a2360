/*
 * A named number kept by a skin, read from and written to a MacroVariable XML element. Static
 * helpers return a default when no variable is given.
 */
using System;
using System.Xml;
using System.Globalization;

namespace GUIEditor.GUI
{
	public class CMacroVariable
	{
		private CSkin m_skin = null;
		private string m_name = "New Variable";
		private float m_value = 1.0f;

		// Variable Methods
		static public float GetMacroValue(CMacroVariable macro, float defaultValue)
		{
			if (macro != null)
			{
				return macro.Value;
			}
			else
			{
				return defaultValue;
			}
		}

		// Variable Methods
		static public int GetMacroValueInt(CMacroVariable macro, int defaultValue)
		{
			if (macro != null)
			{
				// Convert.ToInt32 rounds half to even, so both 2.5 and 1.5 give 2.
				return Convert.ToInt32(macro.Value);
			}
			else
			{
				return defaultValue;
			}
		}

		// Properties
		public float Value
		{
			get { return m_value; }
			set
			{
				// Snaps to a multiple of 0.5 and rounds up only from 0.375 above a step: 1.3 gives
				// floor(2.85) * 0.5 = 1.0, and 1.4 gives floor(3.05) * 0.5 = 1.5.
				m_value = Convert.ToSingle(Math.Floor((value * 2.0f) + 0.25) * 0.5);
			}
		}

		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		// CCTOR
		public CMacroVariable(CSkin skin, string name, int value)
		{
			// default
			m_name = name;
			// The constructors assign the field directly, so their values skip the 0.5 snapping
			// that Value applies.
			m_value = value;
			m_skin = skin;
		}

		// CCTOR
		public CMacroVariable(CSkin skin, XmlNode node)
		{
			m_skin = skin;
			m_name = node.Attributes["name"].Value;
			// Both attributes must exist. The value is parsed with the invariant culture to match
			// Save.
			m_value = Single.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			return m_name;
		}

		public void Save(XmlElement parentElement)
		{
			XmlElement macroVariableEntry = parentElement.OwnerDocument.CreateElement("MacroVariable");
			macroVariableEntry.SetAttribute("name", m_name);
			macroVariableEntry.SetAttribute("value", m_value.ToString(CultureInfo.InvariantCulture));

			parentElement.AppendChild(macroVariableEntry);
		}
	}
}
