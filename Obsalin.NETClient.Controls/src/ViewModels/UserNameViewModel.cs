using EloixClient.IndexServer;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// A user, group or global of the archive as shown in the user lists.
    /// </summary>
    public class UserNameViewModel
    {
        public UserNameViewModel(int id, string text, int type)
        {
            Id = id;
            Text = text;
            Type = type;
        }

        public UserNameViewModel(UserName userName)
            : this(userName.id, userName.name, userName.type)
        {
        }

        public UserNameViewModel(UserInfo userInfo)
            : this(userInfo.id, userInfo.name, userInfo.type)
        {
        }

        public int Id { get; }

        public string Text { get; }

        /// <summary>
        /// Type of the entry (user, group, ...) as the index server gives it.
        /// </summary>
        public int Type { get; }

        public UserName ToUserName()
        {
            return new UserName { id = Id, name = Text, type = Type };
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
