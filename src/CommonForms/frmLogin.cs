using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Comms;
using KAV;
using ResHelpers;

namespace CommonForms
{
    internal class RequestCommsEventArgs : EventArgs
    {
        public ClockConnectionInfo info;
        public string username;
        /// <summary>Set by the handler: the dispatcher (new or shared) to log in through.</summary>
        public Dispatcher dispatcher;
    }

    /// <summary>
    /// Logs in to a clock. The credentials are asked with the frmPassiveLogin window; for a new
    /// session requestComms supplies the dispatcher for the user name entered. A refused login
    /// asks again until it succeeds or is cancelled. An insecure clock is logged in to without
    /// asking.
    /// </summary>
    internal class frmLogin : Form
    {
        /// <summary>Credentials of each dispatcher's last good login, for tryRelogin.</summary>
        private static readonly ConditionalWeakTable<Dispatcher, string[]> lastCredentials = new ConditionalWeakTable<Dispatcher, string[]>();

        private ClockConnectionInfo info;
        private bool relogin;

        public event EventHandler<RequestCommsEventArgs> requestComms;

        /// <summary>Logs in again through the same dispatcher, as the same user.</summary>
        public frmLogin(Dispatcher dispatcher)
        {
            Dispatcher = dispatcher;
            info = dispatcher.ConnectionInfo;
            relogin = true;
        }

        public frmLogin(ClockConnectionInfo info)
        {
            this.info = info;
        }

        public Dispatcher Dispatcher { get; private set; }

        /// <summary>First try the credentials of the dispatcher's last login before asking.</summary>
        public bool tryRelogin { get; set; }

        public new DialogResult ShowDialog(IWin32Window owner)
        {
            string[] creds;
            if (relogin && tryRelogin && lastCredentials.TryGetValue(Dispatcher, out creds) && Login(creds[0], creds[1]) == Result.OK)
            {
                return DialogResult.OK;
            }

            if (!relogin && info.Insecure)
            {
                return (Connect(owner, null) && Login(null, null) == Result.OK) ? DialogResult.OK : DialogResult.Cancel;
            }

            string username = relogin ? Dispatcher.Username : null;

            while (true)
            {
                using (frmPassiveLogin prompt = new frmPassiveLogin(info))
                {
                    if (username != null)
                    {
                        prompt.Controls.Find("tbUser", true)[0].Text = username;
                    }

                    if (prompt.ShowDialog(owner) != DialogResult.OK)
                    {
                        return DialogResult.Cancel;
                    }

                    // A relogin keeps the dispatcher's user; the name typed is used otherwise.
                    if (!relogin)
                    {
                        username = prompt.username;
                    }

                    if (!Connect(owner, username))
                    {
                        frmSimpleMessage.Show(System.Drawing.SystemIcons.Error,
                            R.S("window.login.heading.failed", "Login Failed"),
                            R.S("window.login.message.no_connection", "Unable to connect to the clock."),
                            R.S("button.ok", "Ok"));
                        return DialogResult.Cancel;
                    }

                    Result res = Login(prompt.authPass, prompt.privPass);
                    if (res == Result.PASSWORD_CHANGE)
                    {
                        res = ChangePassword(owner, username);
                    }
                    if (res == Result.OK)
                    {
                        return DialogResult.OK;
                    }

                    if (frmSimpleMessage.Show(System.Drawing.SystemIcons.Warning,
                        R.S("window.login.heading.failed", "Login Failed"),
                        R.S("window.login.message.failed", "The clock refused the user name or password."),
                        R.S("button.retry", "Retry"),
                        R.S("button.cancel", "Cancel")) != DialogResult.Yes)
                    {
                        return DialogResult.Cancel;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the dispatcher for this user from requestComms. A dispatcher asked for under
        /// another user name before is given back.
        /// </summary>
        private bool Connect(IWin32Window owner, string username)
        {
            if (relogin)
            {
                return true;
            }

            if (Dispatcher != null)
            {
                if (Dispatcher.Username == username)
                {
                    return true;
                }
                Dispatcher.Disassociate(owner);
                Dispatcher = null;
            }

            RequestCommsEventArgs args = new RequestCommsEventArgs();
            args.info = info;
            args.username = username;
            if (requestComms != null) requestComms(this, args);
            Dispatcher = args.dispatcher;

            return Dispatcher != null;
        }

        /// <summary>
        /// The clock lets the user in only with a new password: asks for one, sets it and logs
        /// in with it.
        /// </summary>
        private Result ChangePassword(IWin32Window owner, string username)
        {
            KavSet set = new KavSet();
            set.Set("user.own.name", username);
            using (frmPasswordChange change = new frmPasswordChange(set, true, false))
            {
                change.NoCurrent();
                if (change.ShowDialog(owner) != DialogResult.OK)
                {
                    return Result.CANCELLED;
                }
            }
            string password = set["password.auth.new"].String;
            Result res = Dispatcher.ChangePassword(password, null).Result;
            return res == Result.OK ? Login(password, null) : res;
        }

        private Result Login(string authPass, string privPass)
        {
            Result res = Dispatcher.Login(authPass, privPass).Result;
            if (res == Result.OK)
            {
                lastCredentials.Remove(Dispatcher);
                lastCredentials.Add(Dispatcher, new string[] { authPass, privPass });
            }
            return res;
        }
    }
}
