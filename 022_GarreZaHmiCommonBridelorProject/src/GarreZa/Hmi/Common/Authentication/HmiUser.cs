namespace GarreZa.Hmi.Common.Authentication;

/// <summary>
/// A user of the generated HMI, listed in the HMI project (VelreNiaProject.Users) and handed out
/// by the HMI server's project service.
/// </summary>
public class HmiUser
{
}
