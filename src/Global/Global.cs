using System;

namespace PELDEBEX.Client.Global
{
    /// <summary>
    /// The signed-in user, set at sign-in.
    /// </summary>
    public static class Global
    {
        public static Guid LoginUserId { get; set; }

        public static Guid LoginContactId { get; set; }
    }
}
