/*
 * Declares a single operation for closing the application, left to implementers.
 */
namespace MellaLio.Apps.DS
{
    public interface ICloseApplication
    {
        void CloseApplication();
    }
}
