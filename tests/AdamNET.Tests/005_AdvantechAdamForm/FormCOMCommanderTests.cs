using System.Reflection;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class FormCOMCommanderTests
    {
        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void AnUnansweredCommandShowsTheErrorAndTheTerminalGoesOn()
        {
            AdamCom com = new AdamCom(9);       // never opened: no command gets an answer
            using (FormCOMCommander form = new FormCOMCommander(ref com, 1000))
            {
                MethodInfo send = typeof(FormCOMCommander).GetMethod("SendASCIICommand", BindingFlags.Instance | BindingFlags.NonPublic);
                Field<TextBox>(form, "txtCommand").Text = "$01M";
                send.Invoke(form, null);
                send.Invoke(form, null);
                Assert.Equal(com.LastError.ToString(), Field<TextBox>(form, "txtResponse").Text);
                Assert.Equal(4, Field<ListBox>(form, "listBoxAscii").Items.Count);
            }
        }
    }
}
