using System.IO;
using UnityEngine.Purchasing;
using Xunit;

// Job 15: the cash shop. The billing stand-in answers unpaid; only this test's own call
// (UnityPurchasing.PayNext) makes a purchase paid, so the paid purchase plays the host inside the
// test's process.
public class CashShopTests
{
	[Fact]
	public void PurchaseIsUnpaidUnlessTheTestPaysThenTheServerGrantsTheTickets()
	{
		using (CGameRun run = new CGameRun())
		{
			string strOut = run.Play(CGameRun.NewUser("Buyer", "call fn_cashshop", "tap element_cashitem(Clone)0_elm", "tap btn_ok_base_ok",
				"tap btn_cashshop_close"));

			Assert.Contains("label txt_cash_name1_elm: 30 Tickets", strOut);
			Assert.Contains("label txt_cash_price1_elm: 3 USD", strOut);
			Assert.Contains("store: purchase gfa_ticket_10 unpaid", strOut);
			Assert.Contains("label txt_ok_base: The payment was not completed.", strOut);
			Assert.Contains("hidden child_cashshop(Clone)", strOut);
			Assert.Contains("cash key 1 ->", run.strServerOutput);
			Assert.DoesNotContain("cash process", run.strServerOutput);
			Assert.Contains("ticket=\"3\"", File.ReadAllText(run.strDataPath + "account.xml"));

			UnityPurchasing.PayNext();
			strOut = run.PlayHere("call fn_login_type GUEST", "call fn_login", "call fn_cashshop", "tap element_cashitem(Clone)1_elm");

			Assert.Contains("store: purchase gfa_ticket_30 paid", strOut);
			Assert.Contains("cash process 2 -> ok", run.strServerOutput);
			Assert.Contains("kochava: Purchase gfa_ticket_30 3", strOut);
			Assert.Contains("label txt_ok_base: Purchase complete.", strOut);
			// 30 tickets and 5 more as a bonus.
			Assert.Contains("ticket=\"38\"", File.ReadAllText(run.strDataPath + "account.xml"));
			Assert.DoesNotContain("exception:", strOut);
		}
	}
}
