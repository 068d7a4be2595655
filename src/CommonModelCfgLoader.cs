/*
 * Indexes model rows by ID and also sorts them into three lists by NPCType: 1 for beauty, 2 for
 * pet and 3 for wing. The getters hand out the live lists, and OnUnload empties all four
 * collections together.
 */
using System.Collections.Generic;

//tolua_struct

public class CommonModelCfgLoader : ConfigLoaderBase
{
	protected override void OnLoad()
	{
	}
	protected override void OnUnload()
	{
		m_data.Clear();
		m_beautyList.Clear();
		m_petList.Clear();
		m_wingList.Clear();
	}
	private void OnReadRow(CommonModelCfg data)
	{
		// Add throws on a repeated ID before the row reaches any type list. Rows with any other
		// NPCType value are kept only in the dictionary.
		m_data.Add(data.ID,data);
		if (data.NPCType == 1) {
			m_beautyList.Add(data);
		} else if (data.NPCType == 2){
			m_petList.Add (data);
		} else if(data.NPCType == 3)//添加翅膀配置类型
        {
			m_wingList.Add (data);
		}
		
	}
	public CommonModelCfg GetConfig(int key){
		CommonModelCfg cfg = null;
		m_data.TryGetValue (key, out cfg);
		return cfg;
	}

	public List<CommonModelCfg> GetBeauty()
	{
		return m_beautyList;
	}
	public List<CommonModelCfg> GetPet()
	{
		return m_petList;
	}

	public List<CommonModelCfg> GetWing()
	{
		return m_wingList;
	}


	private Dictionary<int, CommonModelCfg> m_data = new Dictionary<int, CommonModelCfg>();
	private List<CommonModelCfg> m_beautyList = new List<CommonModelCfg> ();
	private List<CommonModelCfg> m_petList = new List<CommonModelCfg> ();
	private List<CommonModelCfg> m_wingList = new List<CommonModelCfg>();

	public IEnumerable<int> GetKeys()
	{
		return m_data.Keys;
	}

}
