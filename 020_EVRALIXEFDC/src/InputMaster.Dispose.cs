/*
 * Makes InputMaster disposable; in this part, Dispose and the parameterless constructor do
 * nothing.
 */
using System;
using System.Text.Json;

namespace EVRALIX.EFDC
{
    public partial class InputMaster : IDisposable
    {
        public void Dispose()
        {
           
        }

        public InputMaster()
        {
           
        }
    }
}
