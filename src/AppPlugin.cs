/*
 * Adapts one account to the host: the working form is built first, then the template form that is
 * handed it. Start, Stop and ResetCount pass through to the working form.
 */
using System.Threading.Tasks;
namespace Obsalin
{
	public class AppPlugin : IPlugin2
	{
		public readonly Account Account;
		public readonly FrmOpensooqInternational FrmPlugin;
		public readonly FrmTemplate FrmTemplate;
		public AppPlugin(Account account, object frmMenu)
		{
			Account = account;
			FrmPlugin = new FrmOpensooqInternational(account, frmMenu);
			FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
		}
		public string Name()
		{
			// The name is the account code and id joined by a string from DecodeString.
			return $"{Account.Code}{Module1.DecodeString("\uDF3D", 55566092)}{Account.Id}";
		}
		public FrmTemplate PluginForm()
		{
			return FrmTemplate;
		}
		public void Stop()
		{
			FrmPlugin.Close();
		}
		public void ResetCount()
		{
			FrmPlugin.ResetCount();
		}
		public async Task Start()
		{
			FrmPlugin.Start();
		}
	}
}
