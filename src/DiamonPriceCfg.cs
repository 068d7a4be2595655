/*
 * One purchasable price row, with its amount, display texts and store product id.
 */
using UnityEngine;

public class DiamonPriceCfg   
{
    public int ID;
    public int Num;
    public string Price;
    public string Desc;
    public string Photo;
    public int HasFlag;
    public string FlagText;
    public string Type;
    public string Size;
    public string ProductId;

}
