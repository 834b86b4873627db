/*
 * Describes an installation: its type, plus a method that returns its file-name configuration.
 */
namespace fenrivo.Abstractions.Configurations
{
    public interface IInstallationConfiguration
    {
        InstallationType installation_type { get; }

        FileNameConfiguration get_file_name_configuration();
    }
}
