/*
 * Holds the customer ids, RED through GREEN, numbered 1 to 5.
 */
namespace CYVELIA
{
	public class Define
	{
		// 顧客ID（Singleton.cId）
		public enum CID
		{
			RED = 1,
			BLACK,
			BLUE,
			WHITE,
			GREEN
		}
	}
}
