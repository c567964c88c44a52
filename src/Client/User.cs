/*
 * Plain record of the user.ini fields used by Client.readUser and writeUser.
 */
namespace Client
{
	public class User
	{
		public long uuid;
		public string pNumber;
		public bool status;
		public string lastLoginDate;
		public string totalPlayTime;
	}
}
