// Stand-in for the programme's back end: start with
//   dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--data DIR]
ElsaZa.StandIn.StandInServer.Build(args).Run();
