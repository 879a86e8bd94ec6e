using System;
using System.Drawing;
using System.Windows.Forms;

namespace GridPlus
{
    /// <summary>
    /// Supplies the application icon embedded in the assembly for form title bars.
    /// </summary>
    internal static class GridPlusIcon
    {
        private const string ResourceName = "GridPlus.app-icon.ico";

        /// <summary>
        /// Lazy keeps the result, so every form receives the same Icon instance. It also keeps an
        /// exception thrown by Load, so a missing resource fails again on each access.
        /// </summary>
        private static readonly Lazy<Icon> LazyMark = new Lazy<Icon>(Load);

        /// <summary>The embedded Grid+ mark as an <see cref="Icon"/>, decoded once.</summary>
        public static Icon Mark => LazyMark.Value;

        /// <summary>Sets the Grid+ title-bar icon on <paramref name="form"/>.</summary>
        public static void Apply(Form form)
        {
            if (form == null)
            {
                throw new ArgumentNullException(nameof(form));
            }

            form.Icon = Mark;
        }

        private static Icon Load()
        {
            using System.IO.Stream stream = typeof(GridPlusIcon).Assembly.GetManifestResourceStream(ResourceName);
            // GetManifestResourceStream returns null when the name matches no embedded resource.
            if (stream == null)
            {
                throw new InvalidOperationException(
                    $"The Grid+ title-bar icon '{ResourceName}' is not embedded in {typeof(GridPlusIcon).Assembly.GetName().Name}. Restore the EmbeddedResource "
                    + $"item for GridPlus-logo-500px.ico in GridPlus.csproj.");
            }

            return new Icon(stream);
        }
    }
}
