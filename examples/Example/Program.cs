using System;

namespace VeltaDex
{
    // Logs on to a BELMEVELServiceManager web site, adds, reads and removes a customer, posts a transaction
    // and logs off. Arguments: BaseAddress, operator, operator password, company, company password.
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: Example <BaseAddress> <operator> <operator password> <company> <company password>");
                // Exit code 2 marks a usage error; without it, reading args[0] to args[4] below
                // would throw.
                Environment.Exit(2);
            }

            // The constructor logs on, and disposing the client logs off, so the session ends with
            // the using block even if a call throws.
            using (SYSPROWCFServicesClient Client = new SYSPROWCFServicesClient(args[0], SYSPROWCFBinding.RESTHttp, args[1], args[2], args[3], args[4]))
            {
                Console.WriteLine("Profile: " + Client.GetLogonProfile());

                Client.SetupAdd("ARSSCS", "<SetupCustomer/>", "<Customer><Key>000001</Key><Name>Example Customer</Name></Customer>");
                Console.WriteLine("Record: " + Client.QueryQuery("ARSSCS", "<Query><Key>000001</Key></Query>"));
                Client.SetupDelete("ARSSCS", "<SetupCustomer/>", "<Customer><Key>000001</Key></Customer>");

                Console.WriteLine("Journal: " + Client.TransactionPost("SORTOI", "<PostSalesOrders/>", "<SalesOrder><Customer>000001</Customer></SalesOrder>"));
            }
        }
    }
}
