/*
 * Gives implementing types a Log instance they can read and replace.
 */
namespace IxviVan
{
    internal interface ILog
    {
        Log log { get; set; }
    }
    
}
