/*
 * Holds the fields of a sign-up form. Each setter raises a change notification through
 * MvvmHelpers' SetProperty when the value differs, and DataAnnotations attributes describe the
 * rules a validator can check.
 */
using System;
using System.ComponentModel.DataAnnotations;
using MvvmHelpers;
using Newtonsoft.Json;
using AlneTra.Resources;

namespace AlneTra.ViewModels.Login
{
    public class DataFormModel : ObservableObject
    {
        private string name;
        /// <summary>
        /// Required messages come from the AppResources entry named Required, and AllowEmptyStrings
        /// = false also rejects empty or whitespace-only strings. Name and Surname allow at most 30
        /// characters.
        /// </summary>
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = "Required")]
        [StringLength(30)]
        public string Name { get { return name; } set { SetProperty(ref name, value); } }
        private string surname;
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = "Required")]
        [StringLength(30)]
        public string Surname { get { return surname; } set { SetProperty(ref surname, value); } }

        private string mobile;
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = "Required")]
        [DataType(DataType.Text)]
        public string MobileNumber { get { return mobile; } set { SetProperty(ref mobile, value); } }
        private string password;
        /// <summary>
        /// Password and ConfirmPassword must each be exactly four characters; the attributes do not
        /// check that the two match.
        /// </summary>
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = "Required")]
        [DataType(DataType.Password)]

        [StringLength(4, MinimumLength = 4, ErrorMessage = "Şifre 4 Karakter Olmalıdır")]
        public string Password { get { return password; } set { SetProperty(ref password, value); } }
        private string confirmPassword;
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = "Required")]
        [DataType(DataType.Password)]
        [StringLength(4, MinimumLength = 4, ErrorMessage = "Şifre 4 Karakter Olmalıdır")]
        public string ConfirmPassword { get { return confirmPassword; } set { SetProperty(ref confirmPassword, value); } }
        private Gender gender;
        public Gender Gender { get { return gender; } set { SetProperty(ref gender, value); } }

        private DateTime? birthDate;
        [DataType(DataType.Date)]
        public DateTime? BirthDate
        {
            get => birthDate;
            // Assigning a value whose date is today is ignored, so the earlier value stays and no
            // change is raised. Null clears the field, and any other date, including a future one,
            // is stored.
            set
            {
                if (value == null || value.Value.Date != DateTime.Now.Date)
                {
                    SetProperty(ref birthDate, value);
                }
            }
        }

        /// <summary>
        /// Email has no Required or format-checking attribute, so an empty value passes.
        /// </summary>
        private string email;
        [DataType(DataType.Text)]
        public string Email { get { return email; } set { SetProperty(ref email, value); } }

        private int? city;
        public int? City { get { return city; } set { SetProperty(ref city, value); } }

        private int? county;
        public int? County { get { return county; } set { SetProperty(ref county, value); } }

        /// <summary>
        /// The invitation code is optional and is limited to 12 characters.
        /// </summary>
        private string invitationCode;
        [DataType(DataType.Text)]
        [StringLength(12)]
        public string InvitationCode { get { return invitationCode; } set { SetProperty(ref invitationCode, value); } }

    }
}
