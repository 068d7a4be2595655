/*
 * One first-purchase display row: platform, images, headline and property text.
 */
using UnityEngine;

public class FirstBuy
{
    public int ID;
    public string platform;
    public string leftImage;
    public string rightImage;
    public string HeadLine;
    public string Propetry;
}
