/*
 * Serves as the single entry point between the product screens and the read-only database layer.
 * Init must run first, because it creates the state and database providers that every other method
 * dereferences. Data is read once through DbReadonlyProvider and kept in StateProvider. Later
 * calls are answered from that cache, narrowed to the useable product IDs and the selected polymer
 * families. SetUseableProductIDs, ReadAllHandelsprodukte and ReadEigenschaftenDistinctAsync fill
 * the state that the filtering methods and GetBaseData read.
 */
using Telvibex.Common;
using Telvibex.Datamodel.Campus;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.DataService;
using Telvibex.ProducerProducts.Wpf.DataExchange;
using Telvibex.ProducerProducts.Wpf.Provider;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Telvibex.ProducerProducts.Wpf
{
	public class Interactor
	{
		/// <summary>
		/// Taken only by GetOnlyPropertiesWithNumberValues, so its check-then-fill of the cache
		/// runs for one caller at a time.
		/// </summary>
		private readonly object _lockObj = new object();
		private readonly ILoggingService _loggingService;
		/// <summary>
		/// Null until Init; replaced on each Init call.
		/// </summary>
		private DbReadonlyProvider _dbReadonlyProvider;
		private string _spezielleSymboleHelpString;
		/// <summary>
		/// Holds all cached lists and selections; a new instance is created by each Init call,
		/// which drops everything cached before.
		/// </summary>
		private StateProvider _stateProvider;

		public Interactor()
		{
			_loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
		}

		/// <summary>
		/// The cached property objects are renamed in place, so every holder of AllProperties sees
		/// the chosen name afterwards.
		/// </summary>
		public DexBaseData GetBaseData()
		{
			string language = _stateProvider.Language;
			var baseData = new DexBaseData();
			var propertiesDistinctByName = _stateProvider.AllProperties;
			// A language starting with "de" (for example "de-DE") keeps Name; any other, such as
			// "en", copies NameEn into Name.
			propertiesDistinctByName.ForEach(x => x.Name = language.ToLower().StartsWith("de") ? x.Name : x.NameEn);
			// Keeps the first property of each name in list order. For example, two entries both
			// named "Density" leave one, and the result is then sorted by that name.
			propertiesDistinctByName = propertiesDistinctByName
				  .GroupBy(m => m.Name)
				  .Select(x => x.FirstOrDefault())
				  .ToList();
			propertiesDistinctByName = propertiesDistinctByName.OrderBy(m => m.Name).ToList();
			baseData.PropertiesDistinctByName = propertiesDistinctByName;
			baseData.PropertiesWithoutValues = _stateProvider.PropertiesWithoutValues;
			baseData.PolymerFamilies = _stateProvider.PolymerFamilies;
			baseData.SelectedPolymerFamilies = _stateProvider.SelectedPolymerFamilies;
			baseData.UseableProducts = _stateProvider.GetAllUseableProducts();
			return baseData;
		}

		public string GetLanguage()
		{
			return _stateProvider.Language;
		}

		/// <summary>
		/// Returns null when the read reports failure, so callers must check before using Value1 or
		/// Value2.
		/// </summary>
		public DexValuePair GetMinMaxOfProperty(long idProperty, bool dry)
		{
			bool success = _dbReadonlyProvider.ReadMinMaxOfPropertyValue(idProperty, dry, out object firstValue, out object secondValue, out string comment);
			return success
				  ? new DexValuePair
				  {
					  Value1 = firstValue,
					  Value2 = secondValue,
					  Comment = comment
				  }
				  : null;
		}

		/// <summary>
		/// Results are cached separately for dry and non-dry. An empty cached list counts as
		/// missing, so an empty database result is read again on the next call.
		/// </summary>
		public List<CampusProperty> GetOnlyPropertiesWithNumberValues(bool dry)
		{
			lock (_lockObj)
			{
				var list = _stateProvider.GetOnlyPropertiesWithNumberValues(dry);
				if (list != null && list.Any())
				{
					return list;
				}

				list = _dbReadonlyProvider.ReadOnlyPropertiesWithNumberValues(dry);
				_stateProvider.SetOnlyPropertiesWithNumberValues(list, dry);
				return list;
			}
		}

		public List<string> GetPolymerFamilies()
		{
			return _stateProvider.PolymerFamilies;
		}

		public List<CampusProducer> GetProducers()
		{
			return _stateProvider.Producers;
		}

		/// <summary>
		/// The callback is passed unchanged to the database read, which decides when to invoke it.
		/// </summary>
		public List<CampusImage> GetProductImagesByDescription(string chartDescription, string language, Func<int, bool> onGroesser200Items)
		{
			var polymerFamilyNames = _stateProvider.SelectedPolymerFamilies;
			List<CampusImage> images = _dbReadonlyProvider.ReadProductImagesByDescription(chartDescription, polymerFamilyNames, language, onGroesser200Items);
			var allUseableProductIDs = _stateProvider.AllUseableProductIDs;
			// Only images of products whose IDs are in the useable set are returned.
			return images?.Where(m => allUseableProductIDs.Contains(m.Product.Id)).ToList();
		}

		public List<CampusPropertyGroup> GetPropertyGroups()
		{
			return _stateProvider.AllPropertyGroups;
		}

		public List<CampusPropertyValue> GetPropertyValues(string propertyName, string language)
		{
			List<string> polymerFamilyNames = _stateProvider.SelectedPolymerFamilies;
			List<CampusPropertyValue> propertyValues = _dbReadonlyProvider.ReadPropertyValues(propertyName, polymerFamilyNames, language);
			var allUseableProductIDs = _stateProvider.AllUseableProductIDs;
			return propertyValues.Where(m => allUseableProductIDs.Contains(m.Product.Id)).ToList();
		}

		public string GetSpezielleSymboleHelpString()
		{
			return _spezielleSymboleHelpString;
		}

		public List<CampusPropertyGroup> GetSubPropertyGroups(long parentGroupId)
		{
			// Groups with no parent are skipped, so top-level groups are never returned here.
			return _stateProvider.AllPropertyGroups.Where(m => m.ParentGroup != null && m.ParentGroup.Id == parentGroupId).ToList();
		}

		/// <summary>
		/// The cipher password and licence key are set on the static context before the provider is
		/// created and queried, so the reads below use them.
		/// </summary>
		public void Init(string language)
		{
			string password = FnWrapper.GetT56ffgHm();
			string licenceKey = FnWrapper.GetAXsdfrTTz7();
			ProducerProductsDbContext.CipherPassword = password;
			ProducerProductsDbContext.CipherLicenceKey = licenceKey;
			_stateProvider = new StateProvider();
			_stateProvider.Language = language;
			_dbReadonlyProvider = new DbReadonlyProvider();
			_loggingService?.Info(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: vor ReadPropertyGroups");
			List<CampusPropertyGroup> allPropertyGroups = _dbReadonlyProvider.ReadPropertyGroups(null, language);
			_loggingService?.Info(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: nach ReadPropertyGroups");
			_stateProvider.AllPropertyGroups = allPropertyGroups;
			// Reads families only when the new state has none; a failure there is logged and Init
			// still goes on to load producers.
			ReadHerstellerPolymerFamilies();
			var producers = _dbReadonlyProvider.ReadFormmasseHersteller();
			producers = producers.OrderBy(m => m.Name).ToList();
			_stateProvider.Producers = producers;
		}

		public void PolymerFamiliesSelected(List<string> polymerFamilyNames)
		{
			_stateProvider.SelectedPolymerFamilies = polymerFamilyNames;
		}

		/// <summary>
		/// The cached list is sorted by name, and the producer product IDs are returned through the
		/// out parameter and stored in state as well.
		/// </summary>
		public List<CampusProduct> ReadAllHandelsprodukte(out List<long> allHerstellerProductIDs)
		{
			List<CampusProduct> allHandelsprodukte = _dbReadonlyProvider.ReadAllHandelsprodukte();
			allHandelsprodukte = allHandelsprodukte.OrderBy(m => m.Name).ToList();
			_stateProvider.AllHandelsprodukte = allHandelsprodukte;
			allHerstellerProductIDs = _dbReadonlyProvider.ReadAllHerstellerProdukteIDs();
			_stateProvider.AllHerstellerProductIDs = allHerstellerProductIDs;
			return allHandelsprodukte;
		}
		/// <summary>
		/// Both queries run in parallel on the thread pool. Because the method is async void,
		/// callers cannot await it, and AllProperties stays unchanged until the first task
		/// finishes. Exceptions cannot be caught by the caller.
		/// </summary>
		public async void ReadEigenschaftenDistinctAsync()
		{
			string language = _stateProvider.Language;
			Task<List<CampusProperty>> taskReadPropertiesDistinctByName = Task.Run(() => _dbReadonlyProvider.ReadPropertiesDistinctByName(language));
			Task<List<CampusProperty>> taskReadPropertiesWithoutValues = Task.Run(() => _dbReadonlyProvider.ReadPropertiesWithoutValues());
			await taskReadPropertiesDistinctByName;
			_stateProvider.AllProperties = taskReadPropertiesDistinctByName.Result;
			await taskReadPropertiesWithoutValues;
			_stateProvider.PropertiesWithoutValues = taskReadPropertiesWithoutValues.Result;
		}

		/// <summary>
		/// Details are cached per product. Each part is loaded only when it is null or empty, so
		/// repeated calls for a loaded product need no database read.
		/// </summary>
		public DexProductDetails ReadOrGetAllDataOfProduct(CampusProduct product)
		{
			var data = _stateProvider.GetDetailsOfProduct(product);
			if (data == null)
			{
				data = new DexProductDetails();
				// The new object is registered before it is filled, so the assignments below
				// update the cached instance.
				_stateProvider.AddToThePropertyValues2ProductList(data, product.Id);
			}
			if (data.PropertyValues == null || !data.PropertyValues.Any())
			{
				data.PropertyValues = _dbReadonlyProvider.ReadPropertyValuesByProductId(product.Id, _stateProvider.Language);
			}
			if (data.SvgImages == null || !data.SvgImages.Any()
				  || (data.Resistances == null || !data.Resistances.Any()))
			{
				// Images and resistances are replaced together even if only one was empty; the
				// product and property values from this read are discarded.
				_dbReadonlyProvider.ReadAllDataForDataSheet(product.Id, _stateProvider.Language, out CampusProduct _, out List<CampusImage> svgImages,
					out List<CampusMediumResistance> resistances, out List<CampusPropertyValue> propertyValues);
				data.SvgImages = svgImages;
				data.Resistances = resistances;
			}
			return data;
		}

		/// <summary>
		/// A null filter returns the cached list itself, not a copy.
		/// </summary>
		public List<CampusProduct> ReadProductsByFilter(DexFilter filter)
		{
			if (filter == null)
			{
				return _stateProvider.AllHandelsprodukte;
			}
			// Filters apply in turn: useable IDs (only if OnlyUseable), producer, name, then
			// families. The name check is a case-insensitive substring match, so "pa6" matches
			// "Ultra PA66".
			var products = _stateProvider.AllHandelsprodukte
				 .Where(m => !filter.OnlyUseable || filter.UseableProductIDs.Contains(m.Id))
				 .ToList();
			if (filter.Producer != null)
			{
				products = products.Where(m => m.Producer.Id == filter.Producer.Id).ToList();
			}
			products = products.Where(m => string.IsNullOrWhiteSpace(filter.HandelsnameSuchtext) 
				  || m.Name.ToLower().Contains(filter.HandelsnameSuchtext.ToLower())).ToList();
			// A null or empty family list applies no family filter.
			if (filter.PolymerFamilyNames?.Any() ?? false)
			{
				products = products
					  .Where(m => filter.PolymerFamilyNames.Contains(m.Family))
					  .ToList();
			}
			return products;
		}

		public List<CampusProduct> SearchByValues(DexSeachByValues dexSeachByValues)
		{
			List<CampusProduct> foundProducts = _dbReadonlyProvider
				 .SearchByValues(dexSeachByValues.PropertyValues, dexSeachByValues.Dry);
			List<string> selectedPolymerFamilies = _stateProvider.SelectedPolymerFamilies;
			var useableProductIDs = _stateProvider.AllUseableProductIDs;
			// A product is kept only if its ID is useable. If families are selected, its family
			// must also be among them; a null or empty selection keeps every useable product. A
			// failed search (null) stays null, which the view model checks for.
			return foundProducts
				 ?.Where(m =>
				  {
					  if (useableProductIDs.Contains(m.Id))
					  {
						  return (!selectedPolymerFamilies?.Any() ?? true) || selectedPolymerFamilies.Contains(m.Family);
					  }

					  return false;
				  })
				 .ToList();
		}

		public void SetLanguage(string language)
		{
			_stateProvider.Language = language;
			// The properties hold the names of the language they were read in, so they are read
			// again in the new one; GetBaseData then picks the name from fresh objects.
			_stateProvider.AllProperties = _dbReadonlyProvider?.ReadPropertiesDistinctByName(language) ?? _stateProvider.AllProperties;
		}

		public void SetSpezielleSymboleHelpString(string helpHtml)
		{
			_spezielleSymboleHelpString = helpHtml;
		}

		public void SetUseableProductIDs(List<long> allUseableHerstellerProductIDs)
		{
			_stateProvider.AllUseableProductIDs = allUseableHerstellerProductIDs;
		}

		/// <summary>
		/// Duplicates are dropped and names sorted with the default string comparer. Errors are
		/// logged and swallowed, leaving PolymerFamilies as it was.
		/// </summary>
		private void ReadHerstellerPolymerFamilies()
		{
			try
			{
				var polymerFamilies = _stateProvider.PolymerFamilies;
				if (polymerFamilies == null || !polymerFamilies.Any())
				{
					polymerFamilies = _dbReadonlyProvider.ReadPolymerFamilies();
					polymerFamilies = polymerFamilies
						  .GroupBy(x => x)
						  .Select(m => m.Key)
						  .OrderBy(z => z)
						  .ToList();
					_stateProvider.PolymerFamilies = polymerFamilies;
				}
			}
			catch (Exception ex)
			{
				_loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, ex.Message);
			}
		}
	}
}
