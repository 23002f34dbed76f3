/*
 * Keeps the Revit Application in a static field, so every ApplicationFactory instance sees the
 * value set by Initialize. This includes the new instance the container creates per resolve. Each
 * GetUiApplication call wraps that Application in a new UIApplication.
 */
namespace Ixletro.Client.BootLoader.Revit
{
    public class ApplicationFactory
    {
        private static Autodesk.Revit.ApplicationServices.Application _app;

        public void Initialize(Autodesk.Revit.ApplicationServices.Application app)
        {
            _app = app;
        }

        public Autodesk.Revit.UI.UIApplication GetUiApplication()
        {
            if (_app == null)
                throw new System.Exception("Cannot call GetUiApplication when Application is null");

            return new Autodesk.Revit.UI.UIApplication(_app);
        }
    }
}
