// Stand-in for the Lotus Notes NSF reader (Notes/Domino cannot be had here). For now it only holds
// the namespace TORTEZA.NSFReader that LicenseActivationForm imports; the export issue fills it.
namespace TORTEZA.NSFReader
{
    public class NSFReader
    {
    }
}
