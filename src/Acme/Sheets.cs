/*
 * Declares a class holding two private, empty, parameterless methods.
 */
namespace Acme
{
    public class Sheets
    {
        private void Android()
        {
            
        }

        private void Ios()
        {
            
        }
    }
}
