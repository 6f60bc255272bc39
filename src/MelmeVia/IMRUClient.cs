/*
 * Declares one method that opens a file by name from a recently used list.
 */
namespace MelmeVia
{
    public interface IMRUClient
    {
        void OpenMRUFile(string fileName);
    }
}
