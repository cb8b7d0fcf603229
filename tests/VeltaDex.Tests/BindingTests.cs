/*
 * Checks that a binding value the client does not accept fails on the first call with the client's
 * own message, not with a network error.
 */
using System;
using Xunit;

namespace VeltaDex.Tests
{
    public class BindingTests
    {
        [Fact]
        public void UnknownBindingIsRefusedBeforeAnyRequest()
        {
            var Client = new SYSPROWCFServicesPrimitiveClient("http://localhost", (SYSPROWCFBinding)99);

            var Ex = Assert.Throws<Exception>(() => Client.Logoff(Guid.NewGuid().ToString()));
            Assert.Equal("Invalid Binding selected for communication", Ex.Message);
        }
    }
}
