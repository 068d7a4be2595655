/*
 * Holds one announcement as three public strings; LitJson maps public fields to JSON keys by name.
 */
using LitJson;
/*-----------------------------------------
 * 创建日期:  2017-5-8
 * 作用：游戏公告json对象
 * 
 * 
 ------------------------------------------*/

/// <summary>
/// 游戏公告json对象
/// </summary>
public class AnnounceCfg
{  
    public  string smalltitle;

    public string bigtitle;

    public string content;
    
}
