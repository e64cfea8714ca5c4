// Stand-in for Sage.UI.Help.HelpProvider, the host product's context help: the page is set as the
// control's help keyword; the help viewer itself is the host's.
using System.Windows.Forms;

namespace Sage.UI.Help
{
	public class HelpProvider : System.Windows.Forms.HelpProvider
	{
		public void SetHelpPage(Control control, string page)
		{
			SetHelpKeyword(control, page);
			SetHelpNavigator(control, HelpNavigator.Topic);
		}
	}
}
