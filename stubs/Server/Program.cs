// Part of the stand-in server: the entry point that starts the stand-ins for the identity server, the app's API, POLi and Stripe.
PelveBex.StubServer.StubServer.Create(args).Run();
