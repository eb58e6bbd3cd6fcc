/*
 * Contract for picking one contact through the platform, plus the contact data that comes back.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Le.Features.Contacts
{
    public interface IContacts
    {
        /// <summary>
        /// In the tests this completes with null when the pick is canceled or the picked contact
        /// can't be read.
        /// </summary>
        Task<Contact> PickContactAsync();
    }

    public class Contact
    {
        /// <summary>
        /// The lists are stored as passed in, and Addresses and Company are left for the caller to
        /// fill.
        /// </summary>
        public Contact(string id, string firstName, string middleName, string lastName, string altMiddleName, string prefix, List<string> phoneNumbers, List<string> emailAddresses, string displayName)
        {
            Id = id;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            AltMiddleName = altMiddleName;
            Prefix = prefix;
            PhoneNumbers = phoneNumbers;
            EmailAddresses = emailAddresses;
            DisplayName = displayName;
        }

        public string Id { get; }
        public string FirstName { get; }
        public string MiddleName { get; }
        public string LastName { get; }
        public string AltMiddleName { get; }
        public string Prefix { get; }
        public List<string> PhoneNumbers { get; }
        public List<string> EmailAddresses { get; }
        public string DisplayName { get; }
        /// <summary>
        /// Starts empty and has no setter, so it is filled through the list itself.
        /// </summary>
        public List<string> Addresses { get; } = new List<string>();
        public string Company { get; set; }
    }
}
