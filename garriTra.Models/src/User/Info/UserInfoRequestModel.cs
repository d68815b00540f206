/*
 * Carries editable profile fields (nickname, avatar string, gender, and province and city as
 * integer codes), set once through the constructor and read-only afterwards.
 */
namespace garriTra.Models.User.Info
{
    public class UserInfoRequestModel
    {
        /// <summary>
        /// The assignments run in a different order from the parameters, but each parameter goes to
        /// its matching property.
        /// </summary>
        public UserInfoRequestModel(string nickname, string avatar, Gender gender, int province, int city)
        {
            this.Avatar = avatar;
            this.Nickname = nickname;
            this.Gender = gender;
            this.Province = province;
            this.City = city;
        }

        public string Nickname { get; private set; }
        public string Avatar { get; private set; }
        public Gender Gender { get; private set; }
        public int Province { get; private set; }
        public int City { get; private set; }
    }
}
