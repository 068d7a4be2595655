/*
 * Stores price rows by ID and also splits them into a diamond list and a gold coin list by their
 * Type text. GetCount counts every row, including rows of other types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DiamondPriceCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<DiamonPriceCfg>("diamond_price_cfg", OnReadRow);
    }

    private void OnReadRow(DiamonPriceCfg cfg)
    {
        // Add throws on a repeated ID, before the row is sorted into a list.
        diamonDic.Add(cfg.ID, cfg);

        // The match is exact and case-sensitive. A Type other than "Diamond" or "GoldCoin" stays
        // only in the dictionary, and a null Type throws here.
        if (cfg.Type.Equals ("Diamond")) {
            DiamondList.Add (cfg);
        } else if(cfg.Type.Equals ("GoldCoin")) {
		    GoldList.Add (cfg);
		}
    }

    protected override void OnUnload()
    {
        diamonDic.Clear();
        GoldList.Clear();
        DiamondList.Clear();
    }

    public DiamonPriceCfg GetValue(int id)
    {
        DiamonPriceCfg cfg;
        diamonDic.TryGetValue(id, out cfg);

        return cfg;
    }

    public int GetCount()
    {
        return diamonDic.Keys.Count;
    }

	public List<DiamonPriceCfg> GetGoldList(){
		return GoldList;
	}

	public List<DiamonPriceCfg> GetDiamondList(){
		return DiamondList;
	}

    private Dictionary<int, DiamonPriceCfg> diamonDic = new Dictionary<int, DiamonPriceCfg>();
    private List<DiamonPriceCfg> GoldList = new List<DiamonPriceCfg>();
	private List<DiamonPriceCfg> DiamondList = new List<DiamonPriceCfg>();


}
