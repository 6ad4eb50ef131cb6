namespace PGS325CL.Provider
{
    /// <summary>
    /// A user and the permission bits that the BizObject authority checks read.
    /// </summary>
    public class UserNode : BizObject
    {
        public UserNode()
        {
        }

        public UserNode(string user, string password, long permissions)
        {
            UserName = user;
            Password = password;
            Permissions = permissions;
        }

        public string UserName { get; set; } = "";
        public string Password { get; set; } = "";
        public long Permissions { get; set; }

        public string Text
        {
            get { return $"{UserName} ({Permissions})"; }
        }
    }
}
