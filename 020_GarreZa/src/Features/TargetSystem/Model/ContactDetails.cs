/*
 * Mutable record of nine string fields for a person's name, contact channels and postal address;
 * no validation or formatting happens here.
 */
namespace GarreZa.Features.TargetSystem.Model;

class ContactDetails {
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string EmailAddress { get; set; }
    public string TelephoneNumber { get; set; }
    public string Company { get; set; }
    public string Address { get; set; }
    public string Town { get; set; }
    public string PostalCode { get; set; }
    public string Country { get; set; }
}
