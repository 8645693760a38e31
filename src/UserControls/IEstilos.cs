/*
 * Declares a parameterless Configurar operation that implementing types must provide.
 */
namespace UserControls
{
    public interface IEstilos {
        void Configurar();
    }
}
