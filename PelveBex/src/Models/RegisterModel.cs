/*
 * Registration body Authentication.Register posts; Email holds the username it is given.
 */
namespace PelveBex.Models
{
    public class RegisterModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
