/*
 * Builds an in-memory audit trail filled with generated entries for tests. The constructor creates
 * the empty trail, WithEntries sets how many entries to add, and Build appends that many entries
 * and returns the trail.
 */
using GarreZa.Hmi.Server.AuditTrail.Model;

namespace GarreZa.Hmi.Server.TestSetup;

public class TestAuditTrailBuilder
{
    private int _totalNumberOfAuditTrailEntries;
    private Random _random;
    /// <summary>
    /// This field is static, so every builder shares it, and each constructor call replaces it with
    /// a new empty trail.
    /// </summary>
    private static AuditTrailClass _auditTrail;
    private static string[] _users = { "Admin", "SuperUser", "User"};
    
    internal TestAuditTrailBuilder()
    {
        _auditTrail = new AuditTrailClass
                      {
                          Id = Guid.NewGuid(),
                          Name = "Audit trail object",
                          Entries = new List<AuditTrailEntry>()
                      };
        _random = new Random();
    }

    internal TestAuditTrailBuilder WithEntries(int totalNumber)
    {
        _totalNumberOfAuditTrailEntries = totalNumber;
        return this;
    }

    internal AuditTrailClass Build()
    {
        // Counting starts at 1, so the first entry reports a value of 101; a count of zero or
        // below adds nothing.
        for (int i = 1; i <= _totalNumberOfAuditTrailEntries; i++)
        {
            _auditTrail.Entries.Add(GetAuditTrailEntry(i));
        }

        return _auditTrail;
    }

    private AuditTrailEntry GetAuditTrailEntry(int changedValue)
    {
        var id = Guid.NewGuid();
        return new AuditTrailEntry
                    {
                        Id = id, 
                        Description = $"Value with id {id} was changed to {100 + changedValue}",
                        User = GetRandomUser(),
                        TimeStamp = DateTime.Now
                    };
    }

    private string GetRandomUser()
    {
        return _users[_random.Next(_users.Length)];
    }
}
