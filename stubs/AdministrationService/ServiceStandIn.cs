// Stands in for the operator's administration web service (SOAP) and for the payment provider
// (Liquix), neither of which can be had: an ASP.NET Core program serving IAdministrationService
// with SoapCore at /AdministrationService.svc and the provider's pages at /Liquix/Pay and
// /Liquix/Register, its state in memory, loaded from a JSON file.
//
// Command line: dotnet run --project stubs/AdministrationService [--urls URL] [--data FILE]
//   (defaults: http://127.0.0.1:5080 and data.json beside the program).
//
// Hosting from a test, in process (namespace ZenveLin.Stubs; the test project references this one
// and <FrameworkReference Include="Microsoft.AspNetCore.App" />):
//   ServiceStandIn host = ServiceStandIn.Start("my-data.json");  // a free loopback port
//   host.BaseUrl      e.g. "http://127.0.0.1:41234"
//   host.ServiceUrl   BaseUrl + "/AdministrationService.svc": set it as ZENVELIN_SERVICE_URL
//   host.State        the service's state (ServiceState), with the calls only a test makes:
//                     PayOrder(orderId), CompleteRegistration(orderId), IssueVoucher(code, amountInCents).
//                     Orders and card registrations share one sequence from 1 a start: a test may
//                     pay an order before the app opens it. State.Accounts holds the accounts (the
//                     ActivationCode that a registration's SMS gave among them).
//   host.Dispose()    stops it.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using SoapCore;
using ZenveLin.Business.AdministrationService;

namespace ZenveLin.Stubs
{
	public sealed class ServiceStandIn : IDisposable
	{
		private readonly WebApplication app;

		public string BaseUrl { get; private set; }
		public string ServiceUrl { get { return BaseUrl + "/AdministrationService.svc"; } }
		public ServiceState State { get; private set; }

		private ServiceStandIn(WebApplication app, ServiceState state, string baseUrl)
		{
			this.app = app;
			State = state;
			BaseUrl = baseUrl;
		}

		public static ServiceStandIn Start(string dataFile, string url = "http://127.0.0.1:0")
		{
			return Start(new[] { "--urls", url, "--data", dataFile });
		}

		public static ServiceStandIn Start(string[] args)
		{
			WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
			builder.Logging.SetMinimumLevel(LogLevel.Warning);
			builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:5080");
			ServiceState state = ServiceState.Load(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
			builder.Services.AddSoapCore();
			builder.Services.AddSingleton(state);
			builder.Services.AddSingleton<IAdministrationService, AdministrationServiceStandIn>();

			WebApplication app = builder.Build();
			// One request at a time, so that each answer follows the calls before it.
			app.Use(async (context, next) =>
			{
				await state.Gate.WaitAsync();
				try { await next(); }
				finally { state.Gate.Release(); }
			});
			((IApplicationBuilder)app).UseSoapEndpoint<IAdministrationService>("/AdministrationService.svc", new SoapEncoderOptions(), SoapSerializer.DataContractSerializer);
			app.MapGet("/Liquix/{page}", (string page, string orderId) => LiquixPage(state, page, orderId));
			app.Start();

			string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
			state.BaseUrl = address.TrimEnd('/');
			return new ServiceStandIn(app, state, state.BaseUrl);
		}

		/// <summary>The provider's page for an order: it takes no payment, it only shows the order and the way back.</summary>
		private static IResult LiquixPage(ServiceState state, string page, string orderId)
		{
			Order order = state.FindOrder(orderId, page == "Register");
			if (order == null || (page != "Pay" && page != "Register"))
				return Results.NotFound("No such order.");
			string what = order.Registration ? "Card registration" : "Payment of " + ServiceState.Money(order.AmountInCents);
			string back = state.BaseUrl + "/Liquix/" + (order.Registration ? "UpdateRegisterOrder" : "UpdateOrder") + "?orderId=" + order.Id;
			return Results.Content("<html><body><h1>Liquix (stand-in)</h1><p>" + what + ", order " + order.Id + ".</p>"
				+ "<p>This stand-in takes no card details: the order stays open until a test marks it done.</p>"
				+ "<p><a href=\"" + back + "\">" + back + "</a></p></body></html>", "text/html; charset=utf-8");
		}

		/// <summary>Runs until the program is told to stop (Ctrl+C).</summary>
		public void WaitForShutdown()
		{
			app.WaitForShutdown();
		}

		public void Dispose()
		{
			app.StopAsync().GetAwaiter().GetResult();
			((IDisposable)app).Dispose();
		}
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			using (ServiceStandIn host = ServiceStandIn.Start(args))
			{
				Console.WriteLine("Administration service stand-in at " + host.ServiceUrl);
				host.WaitForShutdown();
			}
		}
	}
}
