// Stand-in for the ironSource ad SDK's ad info type (the SDK is not available here; the game only names it in event signatures).
public class IronSourceAdInfo
{
}
