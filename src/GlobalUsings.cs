// The project reaches its logging and handler helpers from every namespace.
global using TalnoLor.Logic.Handlers;
