/*
 * Plain holder of three public references, each null until a caller assigns it.
 */
namespace Zalvifen
{
    public class ContextHolder
    {
        public Section Session = null;
        public ReportSection Connection = null;
        public FormCell Transaction = null;

        public ContextHolder()
        {
        }
    }
}
