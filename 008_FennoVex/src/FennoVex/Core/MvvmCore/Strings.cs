namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Keys of the texts that screens read by name.
    /// </summary>
    public static class Strings
    {
        public const string CheckEmail = nameof(CheckEmail);
        public const string EmptyError = nameof(EmptyError);
        public const string Ok = nameof(Ok);
        public const string PasswordHint = nameof(PasswordHint);
        public const string Title = nameof(Title);
        public const string UsernameHint = nameof(UsernameHint);
        public const string WrongCredentials = nameof(WrongCredentials);
    }
}
