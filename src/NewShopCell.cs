/// <summary>
/// Shop list cell: holds one row layout per tab, child template 0 for gems and 1 for coins
/// (BuyDiamondPanelCCell), shown through GetChild.
/// </summary>
public class NewShopCell : LoopViewPoolCell
{
}
