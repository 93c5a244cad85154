/*
 * Carries one password with an event; only the constructor sets it, and afterwards it is only
 * read.
 */
using System;

namespace Passwords.Biz
{
    public class PasswordEventArgs : EventArgs
    {
        public Password Password
        {
            get;
            private set;
        }

        public PasswordEventArgs(Password password)
        {
            Password = password;
        }
    }
}
