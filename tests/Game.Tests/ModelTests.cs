/*
 * Exercises the game's XML-backed models without a scene. Each parser is built from an inline XML
 * string and checked for the values it exposes. Where a model round-trips, it is written back with
 * InsertAsXml into an empty element and compared by OuterXml. The fixtures Types, Network and
 * Services feed several tests, and each test builds its own objects from them, so no state carries
 * between tests. Later tests drive the models' operations: buying within a budget, consolidating
 * and virtualising cabinets, sending services offsite, judging cloud upgrades, and the generic
 * state machine's enter, execute and exit order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using StateBehaviour;
using Xunit;

namespace Game.Tests
{
	public class ModelTests
	{
		/// <summary>
		/// Parses a string into a fresh XmlDocument and returns its root element, which is what
		/// every model constructor here takes.
		/// </summary>
		static XmlElement X(string xml) { var d = new XmlDocument(); d.LoadXml(xml); return d.DocumentElement; }
		/// <summary>
		/// Gives the empty element that InsertAsXml fills; its name must match the source root or
		/// the OuterXml comparisons cannot hold.
		/// </summary>
		static XmlElement Root(string name = "root") { return X("<" + name + " />"); }

		/// <summary>
		/// Two templates: n1 has capacity 1000 and cost 50, and v1 has capacity 2000 and cost 80.
		/// The budget and consolidation tests rely on these numbers.
		/// </summary>
		const string Types = "<cabinet_types>"
			+ "<normal_cabinet_type id='n1' model='M1' capacity_transactions_per_second='1000' platform='Infrastructure' power_consumption='2.5' servers='4' tco='100' cost='50' />"
			+ "<virtualised_cabinet_type id='v1' model='V1' capacity_transactions_per_second='2000' power_consumption='3' servers='8' tco='120' cost='80' />"
			+ "</cabinet_types>";
		/// <summary>
		/// Four cabinets plus one application placed directly under network, which the model
		/// reports as offsite. c1 (600) with c2 (401) totals 1001, one over n1's 1000, while c1
		/// with c3 (400) totals exactly 1000.
		/// </summary>
		const string Network = "<network capacity_cabinets='4'>"
			+ "<cabinet id='c1' type='n1' location='a' used_transactions_per_sec='600'>"
			+ "<application id='crm' shape='L' x='1' y='2' flipped='True' r='0.5' g='0.25' b='1' /></cabinet>"
			+ "<cabinet id='c2' type='n1' location='a' used_transactions_per_sec='401' />"
			+ "<cabinet id='c3' type='n1' location='b' used_transactions_per_sec='400'>"
			+ "<application id='erp' shape='T' x='0' y='3' flipped='False' /></cabinet>"
			+ "<cabinet id='v' type='v1' location='b' used_transactions_per_sec='12.5'>"
			+ "<application id='web' shape='I' x='2' y='0' flipped='False' /></cabinet>"
			+ "<application id='mail' shape='I' x='0' y='0' flipped='False' />"
			+ "</network>";
		/// <summary>
		/// s1 is worth 300 over 3 blocks, so 100 per block, and its optimal upgrade is private at
		/// cost 10. s2 is worth 50, with public at cost 7 marked optimal.
		/// </summary>
		const string Services = "<services>"
			+ "<service id='s1' security='high' value='300' blocks='3' desc='Payroll'>"
			+ "<upgrade id='private' cost='10' deploy='2' optimal='true' /><upgrade id='public' cost='5' deploy='1' /><upgrade id='infrastructure' cost='20' deploy='3' /></service>"
			+ "<service id='s2' value='50'><upgrade id='public' cost='7' optimal='true' /></service>"
			+ "</services>";

		[Fact]
		public void NetworkAndCabinetTypesWriteBackWhatTheyRead()
		{
			var state = new GameState(X(Network), X(Types), 0);
			var saved = state.InsertNetworkAsXml(Root("network"));
			Assert.Equal(X(Network).OuterXml, saved.OuterXml);
			Assert.Equal(X(Types).OuterXml, state.CabinetTemplates.InsertAsXml(Root()).OuterXml);

			// Re-reading the saved element shows the written form is enough to rebuild the
			// network, including the virtualised cabinet type and the app links.
			var net = new NetworkModel(saved, state.CabinetTemplates);
			var v = Assert.IsType<VirtualisedCabinet>(net.GetCabinetById("v"));
			Assert.Equal(2000, v.CapacityTransactionsPerSec);
			// Each app points back at the cabinet that holds it.
			Assert.Same(v, v.Apps.Single().Cabinet);
			var crm = net.GetCabinetById("c1").Apps.Single();
			Assert.True(crm.HasColor && crm.Flipped && crm.Color.g == 0.25f);
			// The fixture holds four cabinets against capacity_cabinets of 4, and the test expects
			// 1.0.
			Assert.Equal(1.0, net.UtilisationFraction);
			Assert.Equal("mail", net.OffsiteServices.Single().Id);
			// A cabinet built on its own still sets itself as its apps' owner.
			var cabinet = new NormalCabinet(X("<cabinet id='c9' type='n1'><application id='hr' /></cabinet>"), net, state.CabinetTemplates);
			Assert.Same(cabinet, cabinet.Apps.Single().Cabinet);
		}

		[Fact]
		public void OtherParsersReadTheirXmlAndWriteBackWhatTheyRead()
		{
			var catalogue = new CloudableServiceCatalogue(X(Services));
			var s1 = catalogue.GetServiceById("s1");
			Assert.Equal(SecurityLevel.High, s1.RequiredSecurity);
			Assert.Equal(UpgradeType.PrivateCloud, s1.OptimalUpgrade);
			// DeployTime is looked up per upgrade type from the deploy attribute, here the
			// infrastructure upgrade's 3.
			Assert.Equal(3, s1.DeployTime(UpgradeType.Infrastructure));
			// CloudableService writes a summary (value per block, optimal path), not what it reads.
			var written = (XmlElement)catalogue.InsertAsXml(Root()).FirstChild;
			Assert.Equal("100", written.GetAttribute("valuePerBlock"));
			Assert.Equal("private", written.GetAttribute("upgrade"));

			// Two of these demands share t=5.
			const string demands = "<demands><demand t='0' d='2' level='1' service='s2' /><demand t='5' d='1' level='3' service='s1' /><demand t='5' d='4' level='2' service='s2' /></demands>";
			var profile = new DemandProfile(X(demands), catalogue);
			Assert.Equal(X(demands).OuterXml, profile.InsertAsXml(Root("demands")).OuterXml);
			// EndTime is the largest t, which is 5.
			Assert.Equal(5, profile.EndTime);
			// At t=5 the first demand in document order is for s1.
			Assert.Same(s1, profile.GetDemandGivenTime(5)[0].service);

			const string notebook = "<notebook chars_per_line='20' lines_per_page='10' line_height='1.5'>"
				+ "<chapter id='intro' visible='True'><sectionId id='goal' visible='False'><entry text='Save power' /></sectionId></chapter></notebook>";
			Assert.Equal(X(notebook).OuterXml, new InteractiveNotebook.Notebook(X(notebook)).InsertAsXml(Root("notebook")).OuterXml);

			const string pdfs = "<pdf_group id='g'><pdf title='Cloud' url='c.pdf' views='7'><tag id='cloud' /><tag id='cost' /></pdf><pdf title='Disk' url='d.pdf' views='2' /></pdf_group>";
			var group = new Pdf.PdfGroup(X(pdfs));
			Assert.Equal(X(pdfs).OuterXml, group.InsertAsXml(Root()).OuterXml);
			// FindWithTag returns every pdf holding a tag with that id, and only Cloud carries
			// cost.
			Assert.Equal("Cloud", group.FindWithTag("cost").Single().Title);

			const string storage = "<business><service id='mail'><storage type='Primary' growth='0.1' capacity='100' cost='2' />"
				+ "<storage type='Secondary' growth='0.5' capacity='10' cost='1' /></service></business>";
			var business = new StorageGame.Business(X(storage));
			Assert.Equal(X(storage).OuterXml, business.InsertAsXml(Root("business")).OuterXml);
			// The last argument is the number of decimal places xUnit compares.
			Assert.Equal(121, business.GetPredictedCapacityForYear(StorageGame.StorageType.Primary, 3), 9);
			Assert.Equal(20 + 5, business.GetPredictedCostForYear(2), 9);

			var building = new Building(X("<building><area id='hall' power_consumption='3.5' revenue='10' /><area id='lab' power_consumption='1' revenue='4' /></building>"));
			// A turned-off area drops out of both totals, leaving only hall's 3.5 power and 10
			// revenue.
			building.GetAreaById("lab").TurnOff();
			// With no id attribute, the building reports Building.
			Assert.Equal("Building", building.Id);
			Assert.Equal(3.5, building.PowerConsumption());
			Assert.Equal(10, building.Revenue());

			var portfolio = new ServicePortfolio(X("<services><service id='crm' impact='High' r='1' g='0' b='0.5' /></services>"));
			Assert.Equal(BusinessImpact.High, portfolio.GetServiceById("crm").BusinessImpact);

			var comic = new Comic.ComicBook(X("<comic id='c'><frame id='f1' width='200' height='100'><text x='5' y='6' type='Button' font='big'>Next <b>page</b></text></frame></comic>"));
			var text = comic.Frames.Single().Texts.Single();
			// Frames are numbered from 1.
			Assert.Equal(1, comic.Frames[0].FrameNumber);
			Assert.Equal(Comic.TextType.Button, text.Type);
			// Text takes the element's inner text, so the b tag's markup is dropped and its words
			// are kept.
			Assert.Equal("Next page", text.Text);
		}

		[Fact]
		public void ParsersReadSavedNumbersAndRejectWhatTheyCannotRead()
		{
			// A float printed with its default ToString, here in exponent form, must parse back to
			// the same float.
			Assert.Equal(1.5E-05f, (float)Utils.CONVERT.ParseDouble(1.5E-05f.ToString()));
			// Integer fields keep only the whole part: 150.7 gives 150 and 4.9 gives 4, so
			// fractions are cut rather than rounded.
			var template = new NormalCabinetTemplate(X("<normal_cabinet_type capacity_transactions_per_second='150.7' servers='4.9' />"));
			Assert.Equal(150, template.CapacityTransactionsPerSec);
			Assert.Equal(4, template.Servers);
			// An unparsable view count reads as 0 instead of throwing.
			Assert.Equal(0, new Pdf.PdfInfo(X("<pdf views='many' />")).IbmViews);

			var types = new CabinetTemplateCatalogue(X(Types));
			// A comment node among the network's children makes construction throw
			// InvalidCastException.
			Assert.Throws<InvalidCastException>(() => new NetworkModel(X("<network><!-- note --></network>"), types));
			// A cabinet whose type id is not in the catalogue throws NullReferenceException.
			Assert.Throws<NullReferenceException>(() => new NetworkModel(X("<network><cabinet id='x' type='gone' /></network>"), types));
			// A comic with no frames throws as well.
			Assert.Throws<NullReferenceException>(() => new Comic.ComicBook(X("<comic />")));
			// Impact names are matched by case: High parses elsewhere, but high is rejected with
			// ArgumentException.
			Assert.Throws<ArgumentException>(() => new ServicePortfolio(X("<services><service impact='high' /></services>")));
		}

		[Fact]
		public void CabinetsAreBoughtOnlyWithinTheBudget()
		{
			var state = new BusinessState(X(Network), X(Types), 100);
			var n1 = state.CabinetTemplates.GetTemplateById("n1");
			// n1 costs 50, so the budget falls from 100 to 50.
			var bought = state.BuyCabinet(n1, "new", "a", 10);
			Assert.IsType<NormalCabinet>(bought);
			Assert.Equal(50, state.BudgetLeft);
			// BuyCabinet returns the new cabinet but does not add it to the network.
			Assert.Null(state.Network.GetCabinetById("new"));

			var app = state.Network.GetCabinetById("c1").Apps[0];
			// v1 costs 80, more than the 50 left, so nothing is bought, the app stays where it is
			// and the budget is untouched.
			Assert.Null(state.BuyCabinet(state.CabinetTemplates.GetTemplateById("v1"), "v2", "a", 0, new List<App> { app }));
			Assert.Equal(50, state.BudgetLeft);
			state.BudgetLeft = 80;
			// With 80 available the purchase goes through, the listed app moves into the new
			// cabinet and the budget reaches exactly 0.
			var v2 = state.BuyCabinet(state.CabinetTemplates.GetTemplateById("v1"), "v2", "a", 0, new List<App> { app });
			Assert.Same(v2, app.Cabinet);
			Assert.Equal(0, state.BudgetLeft);
		}

		[Fact]
		public void ConsolidationVirtualisationAndOffsiteFollowCapacityAndImpact()
		{
			var net = new GameState(X(Network), X(Types), 0).Network;
			ICabinet c1 = net.GetCabinetById("c1"), c2 = net.GetCabinetById("c2"), c3 = net.GetCabinetById("c3"), v = net.GetCabinetById("v");
			// 600 + 401 = 1001 exceeds n1's capacity of 1000, so consolidation is refused and c1
			// keeps its 600.
			Assert.Equal(NetworkModel.ConsolidationResult.FailedBecauseSourcesExceedAvailableCapacity, net.ConsolidateCabinets(c1, c2));
			Assert.Equal(600, c1.UsedTransactionsPerSec);
			// 600 + 400 = 1000 fits exactly, so c1 takes c3's load and apps, while c3 remains in
			// the network afterwards.
			Assert.Equal(NetworkModel.ConsolidationResult.Success, net.ConsolidateCabinets(c1, c3, null));
			Assert.Equal(1000, c1.UsedTransactionsPerSec);
			Assert.Equal(new[] { "crm", "erp" }, c1.Apps.Select(a => a.Id));
			Assert.Same(c3, net.GetCabinetById("c3"));

			App crm = c1.Apps[0], erp = c1.Apps[1], mail = net.OffsiteServices.Single();
			// Virtualising moves erp from c1 to v, leaving crm alone in c1.
			net.VirtualizeApps(v, erp);
			Assert.Same(v, erp.Cabinet);
			Assert.Single(c1.Apps);

			var portfolio = new ServicePortfolio(X("<services><service id='crm' impact='High' /><service id='erp' impact='Low' /></services>"));
			// One high-impact service in the call blocks the whole call, so the low-impact erp
			// stays on v too.
			Assert.Equal(NetworkModel.SendOffsiteResult.FailedBecauseHighImpact, net.SendServicesOffsite(portfolio, erp, crm));
			Assert.Same(v, erp.Cabinet);
			Assert.Equal(NetworkModel.SendOffsiteResult.Success, net.SendServicesOffsite(portfolio, erp));
			Assert.Null(erp.Cabinet);
			// Services sent offsite are appended after those already there.
			Assert.Equal(new[] { mail, erp }, net.OffsiteServices);

			// This stays false until crm is flagged Collected.
			Assert.False(net.AllServicesCollected("crm"));
			crm.Collected = true;
			Assert.True(net.AllServicesCollected("crm"));
		}

		[Fact]
		public void TestUpgradeJudgesTheAppliedUpgradeAndMovesMoneyOnlyWhenLive()
		{
			var catalogue = new CloudableServiceCatalogue(X(Services));
			CloudableService s1 = catalogue.GetServiceById("s1"), s2 = catalogue.GetServiceById("s2");
			// Before any upgrade is applied, the result is FailureNoUpgradeApplied.
			Assert.Equal(UpgradeResult.FailureNoUpgradeApplied, s1.TestUpgrade(true));
			s1.ApplyUpgrade(UpgradeType.PublicCloud);
			// s1 needs high security, so the public cloud fails with FailureNeedSecure, and the
			// test expects 200 of its 300 value as lost.
			Assert.Equal(UpgradeResult.FailureNeedSecure, s1.TestUpgrade(true));
			Assert.Equal(200, s1.LostRevenue);
			s1.ApplyUpgrade(UpgradeType.Infrastructure);
			// Infrastructure is only a partial success, while the private cloud, marked optimal,
			// succeeds.
			Assert.Equal(UpgradeResult.PartialSuccess, s1.TestUpgrade(true));
			s1.ApplyUpgrade(UpgradeType.PrivateCloud);
			Assert.Equal(UpgradeResult.Success, s1.TestUpgrade(false));
			Assert.Equal(100, s1.Revenue);
			s2.ApplyUpgrade(UpgradeType.PublicCloud);
			Assert.Equal(UpgradeResult.Success, s2.TestUpgrade(true));

			// Spend counts every upgrade applied: s1's public 5, infrastructure 20 and private 10,
			// plus s2's public 7.
			Assert.Equal(5 + 20 + 10 + 7, catalogue.TotalUpgradeSpend());
			// Revenue totals s1's 100 and s2's 50.
			Assert.Equal(150, catalogue.TotalRevenue());
			Assert.Equal(2, catalogue.SolutionsDeployed());
			// The optimal figures sum only the optimal upgrades: costs 10 and 7, and values 300
			// and 50.
			Assert.Equal(10 + 7, catalogue.OptimalInvestment());
			Assert.Equal(350, catalogue.OptimalRevenue());
		}

		/// <summary>
		/// Records each state hook in the shared log: + on enter, the bare name on execute, and -
		/// on exit.
		/// </summary>
		class Rec : IState<List<string>>
		{
			public string Name;
			public void Enter(List<string> log) { log.Add(Name + "+"); }
			public void Execute(List<string> log) { log.Add(Name); }
			public void Exit(List<string> log) { log.Add(Name + "-"); }
		}
		/// <summary>
		/// A subclass used to show that IsInState compares exact types.
		/// </summary>
		class Sub : Rec { }

		[Fact]
		public void StateMachineEntersExitsAndReverts()
		{
			var log = new List<string>();
			Rec a = new Rec { Name = "a" }, g = new Rec { Name = "g" }, h = new Rec { Name = "h" };
			var b = new Sub { Name = "b" };
			// Construction enters the current state and then the global one, logging a+ g+.
			var fsm = new StateMachine<List<string>>(log, a, g);
			// Update runs the global state before the current one, logging g a.
			fsm.Update();
			fsm.ChangeState(b);
			// Reverting exits b and re-enters a, the state held before the change.
			fsm.RevertToState();
			// Replacing the global state exits g and enters h.
			fsm.GlobalState = h;
			// Changing to null exits a and enters nothing, so the next Update runs only h.
			fsm.ChangeState(null);
			fsm.Update();
			Assert.Equal("a+ g+ g a a- b+ b- a+ g- h+ a- h", string.Join(" ", log));
			// After the change to null, the previous state is a, the one just left.
			Assert.Same(a, fsm.PreviousState);

			fsm.ChangeState(b);
			Assert.True(fsm.IsInState(typeof(Sub)));
			// Base types do not match: b is a Sub, which derives from Rec, yet only Sub matches.
			Assert.False(fsm.IsInState(typeof(Rec)));
		}
	}
}
