/// <summary>
/// Behaves as ExitSelectLevelCoinsShop, adding and overriding nothing.
/// </summary>
public class ClickOnExitShopSettings : ExitSelectLevelCoinsShop {
}
