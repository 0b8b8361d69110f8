/*
 * Drives the secure-mode login dialog and the REST client's user account against a
 * RecordingHttpClient, so no device answers. PressOk builds the dialog and arms a WinForms timer.
 * The timer finds the modal message box by its private msgbox_text field, keeps the text and
 * closes the box. PressOk then calls the private Accept by reflection. The tests check the
 * returned flag and the code shown in the message.
 */
using System.Reflection;
using System.Windows.Forms;
using Advantech.AdamForm.AdamRestfulLib;
using AdamNET.Tests.AdvantechAdamForm;
using Xunit;

namespace AdamNET.Tests.MainProgram
{
    public class SecureLoginTests
    {
        // Presses OK in the login dialog with the device answering as given; returns whether the
        // dialog accepted and the text of the message box it showed (answered No), if any.
        private static bool PressOk(RecordingHttpClient http, out string shown)
        {
            var dialog = new FormLoginInSecureMode(new AdamRestfulClient("10.77.0.2", "02:00:00:77:00:02", http, true), new int[4]);
            string text = null;
            // The Tick handler runs from the UI message loop that the modal box pumps, so it fires
            // while Accept is blocked; without it the box would never close and the call would
            // hang.
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    // Only a form with a private msgbox_text field is taken as the message box;
                    // every other open form, the login dialog included, is skipped.
                    FieldInfo message = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (message == null)
                        continue;
                    text = (string)message.GetValue(f);
                    timer.Stop();
                    f.DialogResult = DialogResult.No;
                    break;
                }
            };
            timer.Start();
            bool accepted = (bool)typeof(FormLoginInSecureMode).GetMethod("Accept", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, null);
            // Stopped again because Accept may return without ever showing a box, in which case
            // text stays null.
            timer.Stop();
            dialog.Dispose();
            shown = text;
            return accepted;
        }

        [Fact]
        public void RefusedOrFailedLoginIsReportedWithItsOwnCode()
        {
            string shown;
            Assert.False(PressOk(new RecordingHttpClient { Status = 500 }, out shown));
            // A 500 reply is reported as code 17, while a body with status 6 is reported as 6, so
            // a failed request and a device refusal are told apart.
            Assert.StartsWith("Login failed (17)", shown);

            Assert.False(PressOk(new RecordingHttpClient { Body = "{\"seeddata\":\"5eed\",\"status\":6}" }, out shown));
            Assert.StartsWith("Login failed (6)", shown);
        }

        [Fact]
        public void LoginTakesTheAccountLevelFromTheAccountList()
        {
            var http = new RecordingHttpClient { Body = "{\"status\":1,\"Levels\":[{\"Level\":\"Admin\",\"Accs\":[{\"ID\":1,\"UN\":\"admin\"}]}]}" };
            var account = new AdamRestfulClient("10.77.0.2", "02:00:00:77:00:02", http, true).UserAccount;

            Assert.True(account.Login("5eed", "admin", "00000000", out int status));
            Assert.Equal(1, status);
            Assert.True(account.IsLogin);
            Assert.Equal(AccountLevelType.Admin, account.LevelType);
            // Requests[1] shows that the account list is fetched as the second request, right
            // after the login call; the Admin level comes from that list.
            Assert.Equal("GET https://10.77.0.2/account/list", http.Requests[1]);
        }
    }
}
