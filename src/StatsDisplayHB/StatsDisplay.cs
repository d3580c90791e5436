/*
 * Shows three stats from a FlagTable on paired label and value text meshes, at slot 0 for "int",
 * slot 1 for "pow" and slot 2 for "sns". Start fills all three and caches the string values.
 * Update compares each cached value with the table and rewrites that slot's localised label and
 * value only when it changed. The table must be set before Start runs.
 */
using UnityEngine;

namespace StatsDisplayHB
{
	public class StatsDisplay : MonoBehaviour 
	{
		private int m_stat1;
		private int m_stat2;
		private int m_stat3;
		public FlagTable m_statsFlagTable;
		public TextMesh[] m_tMeshStat1;
		public TextMesh[] m_tMeshLables;
		/// <summary>
		/// These cached strings are what Update compares against to skip unchanged slots.
		/// </summary>
		string m_int = string.Empty;
		string m_pow = string.Empty;
		string m_sns = string.Empty;
		
		public void SetFlagTable(FlagTable f)
		{
			m_statsFlagTable = f;
		}
		
		void Start () 
		{
			// Each array needs at least three entries, or these indexes throw.
			m_tMeshLables[0].text = Localisation.Instance.GetLoc("{UI:STATS:WIS}");
			m_tMeshStat1[0].text = ":    " + m_statsFlagTable.GetStringValue("int"); 
			
			m_tMeshLables[1].text = Localisation.Instance.GetLoc("{UI:STATS:VIT}");
			m_tMeshStat1[1].text = ":    " + m_statsFlagTable.GetStringValue("pow");
			
			m_tMeshLables[2].text = Localisation.Instance.GetLoc("{UI:STATS:CHA}");
			m_tMeshStat1[2].text = ":    " + m_statsFlagTable.GetStringValue("sns");
			
			m_int = m_statsFlagTable.GetStringValue("int");
			m_pow = m_statsFlagTable.GetStringValue("pow");
			m_sns = m_statsFlagTable.GetStringValue("sns");
		}
		
		void Update () 
		{
			// Comparison is on the table's string form, so any change in its text counts as a
			// change.
			if( m_int != m_statsFlagTable.GetStringValue("int") )
			{
				m_tMeshLables[0].text = Localisation.Instance.GetLoc("{UI:STATS:WIS}"); 
				m_tMeshStat1[0].text = ":    " + m_statsFlagTable.GetStringValue("int");
				m_int = m_statsFlagTable.GetStringValue("int");
			}
			if( m_pow != m_statsFlagTable.GetStringValue("pow") )
			{
				m_pow = m_statsFlagTable.GetStringValue("pow");
				m_tMeshLables[1].text = Localisation.Instance.GetLoc("{UI:STATS:VIT}");
				m_tMeshStat1[1].text = ":    " + m_statsFlagTable.GetStringValue("pow");
			}
			if( m_sns != m_statsFlagTable.GetStringValue("sns"))
			{
				m_sns = m_statsFlagTable.GetStringValue("sns");
				m_tMeshLables[2].text = Localisation.Instance.GetLoc("{UI:STATS:CHA}");
				m_tMeshStat1[2].text = ":    " + m_statsFlagTable.GetStringValue("sns");
			}
		}
		
		public void SetVisible( bool visible)
		{
			if(visible)
			{
				// While the object is inactive Update does not run, so changes made while hidden
				// appear on the first frame after it is shown again.
				gameObject.SetActive(true);
				foreach(TextMesh tm in m_tMeshStat1)
				{
				}
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
