/*
 * Provides the database access layer for producers, products, property groups, properties,
 * conditions, property values, media, medium resistances and images, through a single lazily
 * created instance over ProducerProductsDbContext (Entity Framework 6). Most insert methods take
 * detached objects and swap their references for rows already in the database, matched by name or
 * id. Imports therefore have to run in dependency order: producers before products, products
 * before images, values and resistances, groups before properties and media, and conditions before
 * condition values. Read methods open a new context per call and eager-load navigation paths by
 * string. For any language not starting with "de", they copy the English fields over the German
 * ones on the loaded entities, without saving. Long imports report percentage text through
 * EventProgressInfo; most methods log failures and return -1, false or null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Telvibex.Common.Cryptography;
using Telvibex.Datamodel.Campus;
using Telvibex.Datamodel.Common;
using Telvibex.LoggingService;
using Telvibex.PrismServices;

namespace Telvibex.ProducerProducts.DataService
{
    /// <summary>
    /// Singleton for all database operations
    /// </summary>
    public class ProducerProductsDS
    {
        /// <summary>
        /// Handlers get the sender and a percentage formatted with two decimals, for example "42.50
        /// %".
        /// </summary>
        public delegate void DelegateProgressInfo(object sender, string info);
        /// <summary>
        /// Raised synchronously from inside the import loops on the calling thread, so a slow
        /// handler slows the import itself.
        /// </summary>
        public event DelegateProgressInfo EventProgressInfo;

        /// <summary>
        /// Created on the first read of Instance; the private constructor keeps other code from
        /// making further instances.
        /// </summary>
        private static ProducerProductsDS _instance;

        private ILoggingService _loggingService;

        #region public-properties

        /// <summary>
        /// Returns the shared instance, building it on the first access.
        /// </summary>
        public static ProducerProductsDS Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ProducerProductsDS();
                }

                return _instance;
            }
        }

        #endregion public-properties

        #region ctor

        /// <summary>
        /// Initializes StringEncryptor and resolves the logging service. Any exception is
        /// swallowed, so the instance is still created but _loggingService can stay null.
        /// </summary>
        private ProducerProductsDS()
        {
            try
            {
                // The value passed to Init comes from Common.FnWrapper and is not interpreted
                // here.
                StringEncryptor.Instance.Init(Common.FnWrapper.GetJoijuWfdupw());
                // Resolved from the Prism service container; later error paths depend on this
                // field to log.
                _loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
            }
            catch (Exception)
            {
            }
        }

        #endregion ctor

        /// <summary>
        /// Stored numeric strings use '.' as the decimal separator, and parsing with en-GB keeps
        /// that independent of the thread culture: "12.5" becomes 12.5 even on a German system.
        /// </summary>
        private readonly System.Globalization.CultureInfo _cultureInfoEn =
            new System.Globalization.CultureInfo("en-GB");

        #region public-methods

        /// <summary>
        /// Materializes the change tracker's entries and casts each entity to ObjBase without
        /// returning anything; any exception is swallowed so callers are never interrupted.
        /// </summary>
        public static void DisplayTrackedEntities(DbChangeTracker changeTracker)
        {
            try
            {
                foreach (var entry in changeTracker.Entries().ToList())
                {
                    var entity = entry.Entity as ObjBase;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// RemoveRange over the DbSet itself enumerates the set, so every image is loaded into the
        /// context and marked deleted; one SaveChanges then deletes them together.
        /// </summary>
        public void DeleteAllImages(string connectionName)
        {
            using (var dbContext = new ProducerProductsDbContext(connectionName))
            {
                dbContext.CampusImages.RemoveRange(dbContext.CampusImages);
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Same load-all-then-delete pattern as for images, applied to producers with a single
        /// SaveChanges.
        /// </summary>
        public void DeleteAllProducers(string connectionName)
        {
            using (var dbContext = new ProducerProductsDbContext(connectionName))
            {
                dbContext.CampusProducers.RemoveRange(dbContext.CampusProducers);
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Loads every product into the context and deletes them all in one SaveChanges.
        /// </summary>
        public void DeleteAllProducts(string connectionName)
        {
            using (var dbContext = new ProducerProductsDbContext(connectionName))
            {
                dbContext.CampusProducts.RemoveRange(dbContext.CampusProducts);
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Loads every property and deletes them all in one SaveChanges.
        /// </summary>
        public void DeleteAllProperties(string connectionName)
        {
            using (var dbContext = new ProducerProductsDbContext(connectionName))
            {
                dbContext.CampusProperties.RemoveRange(dbContext.CampusProperties);
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes in two saved passes: first every group that has a parent, then the remaining
        /// top-level groups. No parent row is removed while a child that references it is still
        /// there.
        /// </summary>
        public void DeleteAllPropertyGroups(string connectionName)
        {
            using (var dbContext = new ProducerProductsDbContext(connectionName))
            {
                // The first pass covers all non-root groups, whatever their depth, because it only
                // checks that ParentGroup is set.
                dbContext.CampusPropertyGroups.RemoveRange(dbContext.CampusPropertyGroups.Where(m => m.ParentGroup != null));
                dbContext.SaveChanges();
                // Only root groups remain at this point, so removing the whole set now deletes
                // just those.
                dbContext.CampusPropertyGroups.RemoveRange(dbContext.CampusPropertyGroups);
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Loads every property value and deletes them all in one SaveChanges.
        /// </summary>
        public void DeleteAllPropertyValues(string connectionName)
        {
            using (var dbContext = new ProducerProductsDbContext(connectionName))
            {
                dbContext.CampusPropertyValues.RemoveRange(dbContext.CampusPropertyValues);
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// The class keeps no context in a field; this builds a default context and disposes it
        /// right away.
        /// </summary>
        public void Dispose()
        {
            var dbContext = new ProducerProductsDbContext();
            dbContext.Dispose();
        }

        /// <summary>
        /// Leaves an empty file at filePath whether or not one existed before. File.Delete does not
        /// throw for a missing file, but the directory must exist for the write to succeed.
        /// </summary>
        public void DropDataBase(string filePath)
        {
            File.Delete(filePath);
            File.WriteAllText(filePath, string.Empty);
        }

        /// <summary>
        /// Links each image to its product (by product name) and saves all images to the database.
        /// </summary>
        public int InsertImages(int startIdx, int countAll, List<CampusImage> images, string connectionName = null)
        {
            // Returns 0 on success and -1 after logging any exception. SaveChanges runs once after
            // the loop, so a failure on any image means none of this batch is written.
            try
            {
                // A null or empty connectionName selects the context's default connection; the
                // other insert methods use the same pattern.
                using (var dbContext = string.IsNullOrEmpty(connectionName) ? new ProducerProductsDbContext() : new ProducerProductsDbContext(connectionName))
                {
                    // Progress is counted from startIdx against countAll, so a call covering part
                    // of a larger set reports overall progress. With startIdx 200 and countAll
                    // 1000, the first image reports "20.00 %".
                    var actIdx = startIdx;
                    foreach (var campusImage in images)
                    {
                        // Replaces the detached product with the tracked database row so EF links
                        // the image instead of inserting a new product. Single throws unless
                        // exactly one product has that name, and each image issues its own query.
                        campusImage.Product = dbContext.CampusProducts.Single(m => m.Name == campusImage.Product.Name);
                        // The post-increment reports the value before this image is counted;
                        // double division means a countAll of 0 gives a non-finite value rather
                        // than an exception.
                        EventProgressInfo?.Invoke(this, $"{(100.0 * actIdx++ / countAll):N2} %");
                        dbContext.CampusImages.Add(campusImage);
                    }

                    dbContext.SaveChanges();
                }

                return 0;
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return -1;
            }
        }

        /// <summary>
        /// Loads all property groups once, attaches each medium to its group by name, and saves
        /// after every medium. Media before a failing one stay stored; the error is only logged and
        /// nothing is returned.
        /// </summary>
        public void InsertMedia(List<CampusMedium> media, string connectionName = null)
        {
            try
            {
                using (var dbContext = string.IsNullOrEmpty(connectionName) ? new ProducerProductsDbContext() : new ProducerProductsDbContext(connectionName))
                {
                    // ParentGroup is loaded along with the groups, so the tracked groups keep
                    // their hierarchy when media are attached.
                    var allGroups = dbContext.CampusPropertyGroups.Include(nameof(CampusPropertyGroup.ParentGroup)).ToList();

                    foreach (var campusMedium in media)
                    {
                        // Matching is by Name alone across all levels, so Single throws if two
                        // groups anywhere in the tree share the name.
                        campusMedium.PropertyGroup =
                            allGroups.Single(m => m.Name == campusMedium.PropertyGroup.Name);

                        dbContext.CampusMedia.Add(campusMedium);
                        dbContext.SaveChanges();
                    }
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
            }
        }

        /// <summary>
        /// No try/catch: lookup and save errors reach the caller. Products and media are loaded
        /// once, and resistances are written in batches of saveStep.
        /// </summary>
        public void InsertMediumResistances(List<CampusMediumResistance> resistances, int saveStep = 50,
            string connectionName = null)
        {
            // Default or named connection, chosen the same way as in the other inserts.
            using (var dbContext = string.IsNullOrEmpty(connectionName) ? new ProducerProductsDbContext() : new ProducerProductsDbContext(connectionName))
            {
                var products = dbContext.CampusProducts.ToList();
                var medien = dbContext.CampusMedia.ToList();
                var resistancesList = new List<CampusMediumResistance>();
                var idx = 0;
                var maxCount = resistances.Count;
                foreach (var resistance in resistances)
                {
                    // Product is matched by Name and medium by its Medium text, both in memory;
                    // Single throws on zero or several matches.
                    resistance.Product = products.Single(m => m.Name == resistance.Product.Name);
                    resistance.Medium = medien.Single(m => m.Medium == resistance.Medium.Medium);

                    resistancesList.Add(resistance);

                    // Reports progress before idx is incremented, so the first resistance reports
                    // "0.00 %".
                    EventProgressInfo?.Invoke(this, $"{(100.0 * idx / maxCount):N2} %");
                    // idx is tested before it grows, so the first flush happens after the first
                    // resistance and then after every saveStep more. With saveStep 50 that is
                    // after items 1, 51, 101 and so on. A saveStep of 0 throws
                    // DivideByZeroException.
                    if (idx++ % saveStep == 0)
                    {
                        dbContext.CampusMediaResistances.AddRange(resistancesList);
                        dbContext.SaveChanges();
                        resistancesList.Clear();
                        // idx has already been incremented, so the log shows how many resistances
                        // have been processed so far.
                        _loggingService?.InfoFormat(
                            GetType(),
                            $"{MethodBase.GetCurrentMethod()?.Name}: {idx} {nameof(CampusMediumResistance)} saved");
                    }
                }

                // Writes whatever is left after the last flush; adding an empty list changes
                // nothing.
                dbContext.CampusMediaResistances.AddRange(resistancesList);
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Saves the producers to the database.
        /// </summary>
        /// <param name="producers"></param>
        public int InsertProducers(List<CampusProducer> producers, string connectionName = null)
        {
            // Adds the producers exactly as given, with no lookup, in one SaveChanges. Returns 0
            // on success and -1 after logging a failure.
            try
            {
                using (var dbContext = string.IsNullOrEmpty(connectionName) ? new ProducerProductsDbContext() : new ProducerProductsDbContext(connectionName))
                {
                    dbContext.CampusProducers.AddRange(producers);
                    dbContext.SaveChanges();
                }

                return 0;
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return -1;
            }
        }

        /// <summary>
        /// No try/catch. Each product's producer is looked up by name with its own query, then all
        /// products are added and saved together. Single throws if a producer name is missing or
        /// duplicated.
        /// </summary>
        public void InsertProducts(List<CampusProduct> products, string connectionName = null)
        {
            using (var dbContext = string.IsNullOrEmpty(connectionName) ? new ProducerProductsDbContext() : new ProducerProductsDbContext(connectionName))
            {
                foreach (var campusProduct in products)
                {
                    campusProduct.Producer = dbContext.CampusProducers.Single(m => m.Name == campusProduct.Producer.Name);
                }

                dbContext.CampusProducts.AddRange(products);
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Unlike the name-based inserts, the group is resolved by primary key, so incoming group
        /// ids must equal database ids. Find checks tracked entities before querying and returns
        /// null when no row matches.
        /// </summary>
        public void InsertProperties(List<CampusProperty> telvibexProperties, string connectionName = null)
        {
            try
            {
                using (var dbContext = string.IsNullOrEmpty(connectionName) ? new ProducerProductsDbContext() : new ProducerProductsDbContext(connectionName))
                {
                    foreach (var telvibexProperty in telvibexProperties)
                    {
                        telvibexProperty.PropertyGroup = dbContext.CampusPropertyGroups.Find(telvibexProperty.PropertyGroup.Id);
                        dbContext.CampusProperties.Add(telvibexProperty);
                    }

                    // One SaveChanges for all properties; on failure the error is logged and
                    // nothing from this call is written.
                    dbContext.SaveChanges();
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
            }
        }

        /// <summary>
        /// Adds the conditions as given, with no lookup and no try/catch, and saves them together.
        /// </summary>
        public void InsertPropertyConditions(List<CampusPropertyCondition> propConditions, string connectionName = null)
        {
            using (var dbContext = string.IsNullOrEmpty(connectionName) ? new ProducerProductsDbContext() : new ProducerProductsDbContext(connectionName))
            {
                foreach (var campusPropertyCondition in propConditions)
                {
                    dbContext.PropertyConditions.Add(campusPropertyCondition);
                }

                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Returns true when all condition values were saved, or false after logging. Each value's
        /// condition is replaced by the stored condition with the same Name, Norm and Unit.
        /// </summary>
        public bool InsertPropertyConditionValues(List<CampusPropertyConditionValue> telvibexDbPropConditionValues, string sqLiteDbConnectionName = null)
        {
            try
            {
                using (var dbContext = string.IsNullOrEmpty(sqLiteDbConnectionName) ? new ProducerProductsDbContext() : new ProducerProductsDbContext(sqLiteDbConnectionName))
                {
                    var max = telvibexDbPropConditionValues.Count;
                    var idx = 0;
                    foreach (var campusPropertyConditionValue in telvibexDbPropConditionValues)
                    {
                        // The incoming condition is held in a local so its three fields can be
                        // compared while the property itself is being reassigned.
                        var telvibexDbPropCondtion = campusPropertyConditionValue.PropertyCondition;
                        campusPropertyConditionValue.PropertyCondition =
                            dbContext.PropertyConditions.Single(m =>
                                m.Name == telvibexDbPropCondtion.Name && m.Norm == telvibexDbPropCondtion.Norm && m.Unit == telvibexDbPropCondtion.Unit);

                        dbContext.PropertyConditionValues.Add(campusPropertyConditionValue);
                        // Progress is reported after the Add; the first value reports "0.00 %".
                        EventProgressInfo?.Invoke(this, $"{(100.0 * idx++ / max):N2} %");
                    }

                    // One SaveChanges for all values, so a failed match on any item means none is
                    // written.
                    dbContext.SaveChanges();
                }

                return true;
            }
            catch (Exception exc)
            {
                _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return false;
            }
        }

        /// <summary>
        /// Resets the ids of each group and its parent so EF treats them as new and the database
        /// assigns keys. Groups are added and saved one at a time in list order. Adding a child
        /// whose parent object is not already tracked also adds that parent as a new row, so
        /// parents must come first and children must point at the same parent instances.
        /// </summary>
        public void InsertPropertyGroups(List<CampusPropertyGroup> propertyGroups, string connectionName = null)
        {
            using (var dbContext = string.IsNullOrEmpty(connectionName) ? new ProducerProductsDbContext() : new ProducerProductsDbContext(connectionName))
            {
                // The first pass zeroes every id before anything is attached, including parents
                // that appear later in the list.
                propertyGroups.ForEach(pg =>
                {
                    pg.Id = 0;
                    if (pg.ParentGroup != null)
                    {
                        pg.ParentGroup.Id = 0;
                    }
                });

                foreach (var telvibexPropertyGroup in propertyGroups)
                {
                    telvibexPropertyGroup.Id = 0;
                    dbContext.CampusPropertyGroups.Add(telvibexPropertyGroup);
                    // Runs before each save; it only enumerates the tracked entries.
                    DisplayTrackedEntities(dbContext.ChangeTracker);
                    dbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Loads products, properties and conditions once. It resolves references in parallel
        /// chunks of 3000 through ProcessIt, then saves the results in batches of saveStep. Errors,
        /// including a faulted task, are logged and not rethrown.
        /// </summary>
        public void InsertPropertyValues(List<CampusPropertyValue> telvibexCampusPropertyValues, int saveStep = 500,
            string connectionName = null)
        {
            try
            {
                using (var dbContext = string.IsNullOrEmpty(connectionName) ? new ProducerProductsDbContext() : new ProducerProductsDbContext(connectionName))
                {
                    var allProducts = dbContext.CampusProducts.ToList();
                    var allProperties = dbContext.CampusProperties.ToList();
                    var allPropertyConditions = dbContext.PropertyConditions.ToList();

                    // For 7500 values: chunks is 2 (items 0 to 2999 and 3000 to 5999) and
                    // remainder is 1500, giving three tasks.
                    const int chunkSize = 3000;
                    var count = telvibexCampusPropertyValues.Count;
                    var chunks = count / chunkSize;
                    var remainder = count % chunkSize;
                    var tasks = new List<Task<List<CampusPropertyValue>>>();

                    for (var i = 0; i < chunks; i++)
                    {
                        var items = telvibexCampusPropertyValues.Skip(i * chunkSize).Take(chunkSize).ToList();
                        // The tasks only read the shared lookup lists and change their own chunk's
                        // items; the context is never used off this thread.
                        var task = Task.Run(() => ProcessIt(items, allProducts, allProperties, allPropertyConditions));
                        tasks.Add(task);
                    }

                    if (remainder > 0)
                    {
                        var items = telvibexCampusPropertyValues.Skip(chunks * chunkSize).Take(remainder).ToList();
                        var task = Task.Run(() => ProcessIt(items, allProducts, allProperties, allPropertyConditions));
                        tasks.Add(task);
                    }

                    // Blocks until all tasks finish. WhenAll returns results in task order, so the
                    // kept values stay in input order. A fault in any task surfaces here as an
                    // AggregateException before anything has been saved.
                    var allLists = Task.WhenAll(tasks).Result.SelectMany(m => m).ToList();

                    // The batch count uses the input count. ProcessIt drops values whose product
                    // or property is not found, so allLists can be shorter, and Skip/Take past its
                    // end simply yield nothing. With count 7500 and saveStep 500, this gives 15
                    // batches and no remainder.
                    var chunks2 = count / saveStep;
                    remainder = count % saveStep;
                    for (int i = 0; i < chunks2; i++)
                    {
                        dbContext.CampusPropertyValues.AddRange(allLists.Skip(i * saveStep).Take(saveStep));
                        dbContext.SaveChanges();
                        // Reports the start of the batch just saved, so the first batch shows
                        // "0.00 %" and the last full batch stays below 100.
                        EventProgressInfo?.Invoke(this, $"{(100.0 * (i * saveStep) / count):N2} %");
                    }

                    if (remainder > 0)
                    {
                        dbContext.CampusPropertyValues.AddRange(allLists.Skip(chunks2 * saveStep).Take(remainder));
                        dbContext.SaveChanges();
                    }

                    dbContext.SaveChanges();
                }
            }
            catch (Exception exc)
            {
                _loggingService?.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
            }
        }

        /// <summary>
        /// Looks up the product by name in its own context, then hands its id to the id overload.
        /// An unknown name gives a null id, and every out value stays null.
        /// </summary>
        public void ReadAllDataForDataSheet(string productName, string language, out CampusProduct product, out List<CampusImage> svgImages,
            out List<CampusMediumResistance> resistances, out List<CampusPropertyValue> propertyValues)
        {
            product = null;
            svgImages = null;
            resistances = null;
            propertyValues = null;

            product = ReadProductByName(productName);

            ReadAllDataForDataSheet(product?.Id, language, out product, out svgImages, out resistances, out propertyValues);
        }

        /// <summary>
        /// Always uses the default connection. A null productId returns with all outs null. A null
        /// language throws, because this overload has no catch.
        /// </summary>
        public void ReadAllDataForDataSheet(long? productId, string language, out CampusProduct product, out List<CampusImage> svgImages,
            out List<CampusMediumResistance> resistances, out List<CampusPropertyValue> propertyValues)
        {
            product = null;
            svgImages = null;
            resistances = null;
            propertyValues = null;

            if (!productId.HasValue)
            {
                return;
            }

            // Any language starting with "de" in any case, such as "de-DE" or "DE", keeps the
            // German texts; everything else gets the English mapping.
            var isGerman = language.ToLower().StartsWith("de");
            using (var dbContext = new ProducerProductsDbContext())
            {
                // Null if no product has this id; the image, resistance and value queries still
                // run and then return empty lists.
                product = dbContext.CampusProducts.Include(nameof(CampusProduct.Producer)).SingleOrDefault(m => m.Id == productId);

                // Only SVG chart property images are returned, not other image types.
                svgImages = dbContext.CampusImages.Where(m =>
                        m.Product.Id == productId &&
                        m.TypeOfImage == CampusImage.ETypeOfImage.ChartPropertyImageSvg)
                    .ToList();
                // The English mapping overwrites tracked entities in memory. No SaveChanges
                // follows before disposal, so the database keeps the German texts.
                if (!isGerman)
                {
                    MapImageStringsInEnglish(svgImages);
                }

                // Loads medium, medium group and that group's parent so the English mapping and
                // the callers can reach all three levels.
                resistances = dbContext.CampusMediaResistances
                    .Include($"{nameof(CampusMediumResistance.Medium)}")
                    .Include($"{nameof(CampusMediumResistance.Medium)}.{nameof(CampusMedium.PropertyGroup)}")
                    .Include($"{nameof(CampusMediumResistance.Medium)}.{nameof(CampusMedium.PropertyGroup)}.{nameof(CampusPropertyGroup.ParentGroup)}")
                    .Where(m => m.Product.Id == productId)
                    .ToList();

                if (!isGerman)
                {
                    MapResistanceStringsInEnglish(resistances);
                }

                // Loads property, group, parent group and condition values with their conditions,
                // which is the full graph MapPropertyValuesStringsInEnglish walks.
                propertyValues = dbContext.CampusPropertyValues
                    .Include($"{nameof(CampusPropertyValue.Property)}")
                    .Include($"{nameof(CampusPropertyValue.Property)}.{nameof(CampusProperty.PropertyGroup)}")
                    .Include($"{nameof(CampusPropertyValue.Property)}.{nameof(CampusProperty.PropertyGroup)}.{nameof(CampusPropertyGroup.ParentGroup)}")
                    .Include($"{nameof(CampusPropertyValue.PropertyConditionValues)}")
                    .Include($"{nameof(CampusPropertyValue.PropertyConditionValues)}.{nameof(CampusPropertyConditionValue.PropertyCondition)}")
                    .Where(m => m.Product.Id == productId)
                    .ToList();

                if (!isGerman)
                {
                    MapPropertyValuesStringsInEnglish(propertyValues);
                }
            }
        }

        /// <summary>
        /// Liest die kleinsten und größten dry/cond Werte eines gegebenen Property
        /// </summary>
        /// <param name="idProperty"></param>
        /// <param name="dry"></param>
        /// <param name="cond"></param>
        /// <returns></returns>
        public bool ReadDryAndCondOfPropertyValue(long idProperty, out object dry,
            out object cond)
        {
            // Both outs start as null, so every false return leaves them null.
            dry = cond = null;
            try
            {
                using (var dbContext = new ProducerProductsDbContext())
                {
                    // Loads all values of the property and projects each to its raw Value string.
                    var values = dbContext.CampusPropertyValues
                            .Where(m =>
                                m.Property.Id == idProperty)
                            .ToList()
                            .Select(x =>
                            {
                                double? dry1 = null, dry2 = null, cond1 = null, cond2 = null;
                                CampusPropertyValue.ParseTrockenUndKonditioniertValues(x.Value, ref dry1, ref dry2, ref cond1,
                                    ref cond2);

                                return x.Value;
                            })
                        .ToList();

                    // If every value parses as int, dry gets the smallest and cond the largest:
                    // "3", "10", "7" give 3 and 10. Otherwise the double path is tried, so "2.5"
                    // and "4" give 2.5 and 4. All() is true for an empty list, and Min then
                    // throws; that is caught, logged and returns false.
                    if (values.All(m => int.TryParse(m, out _)))
                    {
                        dry = values.Select(x => Convert.ToInt32(x)).Min();
                        cond = values.Select(x => Convert.ToInt32(x)).Max();
                        return true;
                    }

                    if (values.All(m => double.TryParse(m, out _)))
                    {
                        dry = values.Select(x => Convert.ToDouble(x, _cultureInfoEn)).Min();
                        cond = values.Select(x => Convert.ToDouble(x, _cultureInfoEn)).Max();
                        return true;
                    }

                    // At least one value was neither int nor double, so no range is produced.
                    return false;
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return false;
            }
        }

        /// <summary>
        /// Works with a caller's context or a new one. It loads every product with its producer and
        /// filters by producer name in memory; a null or empty name returns all products.
        /// </summary>
        public List<CampusProduct> ReadHerstellerProdukte(string herstellerName, ProducerProductsDbContext dbContext = null)
        {
            var ownDbContext = dbContext ?? new ProducerProductsDbContext();
            try
            {
                return ownDbContext.CampusProducts.Include(nameof(CampusProduct.Producer)).ToList()
                    .Where(m => string.IsNullOrEmpty(herstellerName) || herstellerName == m.Producer.Name).ToList();
            }
            finally
            {
                // Only a context created here is disposed; a caller's context stays open for the
                // caller to keep using.
                if (dbContext == null)
                {
                    ownDbContext.Dispose();
                }
            }
        }

        /// <summary>
        /// Ids of all products, projected in the query so only the key column is read.
        /// </summary>
        public List<long> ReadHerstellerProduktIDs()
        {
            using (var dbContext = new ProducerProductsDbContext())
            {
                return dbContext.CampusProducts.Select(x => x.Id).ToList();
            }
        }

        /// <summary>
        /// Ermittelt Minimum und Maximum aller Property-Werte
        /// </summary>
        /// <param name="idProperty"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public bool ReadMinMaxOfPropertyValue(long idProperty, bool dry, out object min, out object max, out string info)
        {
            // Loads the property's Number-typed values, cleans them, and returns the smallest and
            // largest of the chosen column as boxed doubles. If nothing numeric remains, it
            // returns true with min and max still null, so callers must check those.
            max = min = null;
            info = null;
            try
            {
                using (var dbContext = new ProducerProductsDbContext())
                {
                    var values = dbContext.CampusPropertyValues.Include(nameof(CampusPropertyValue.Property))
                        .Where(m =>
                            m.Property.Id == idProperty &&
                            m.Property.TypeOfProperty == CampusProperty.ETypeOfProperty.Number)
                        .ToList();

                    // The list is replaced through ref with the cleaned and filtered values.
                    GetNurWerteDieAuchZahlenwerteSind(dry, ref values);
                    if (!values.Any()) return true;

                    if (dry)
                    {
                        // After cleaning, dry values ">12.5", "3" and "40H" become 12.5, 3 and 40,
                        // giving min 3 and max 40. Leftover text that is not a number makes
                        // Convert throw, and the catch returns false.
                        min = values.Min(x => Convert.ToDouble(x.ValueDry, _cultureInfoEn));
                        max = values.Max(x => Convert.ToDouble(x.ValueDry, _cultureInfoEn));
                    }
                    else
                    {
                        min = values.Min(x => Convert.ToDouble(x.ValueCond, _cultureInfoEn));
                        max = values.Max(x => Convert.ToDouble(x.ValueCond, _cultureInfoEn));
                    }

                    return true;
                }
            }
            catch (Exception exc)
            {
                // The exception message is also returned through info, along with the property id
                // in the log line.
                info = exc.Message;
                _loggingService.ErrorFormat(GetType(),
                    $"{MethodBase.GetCurrentMethod()?.Name}: (PropertyId = {idProperty}) {exc.Message}");
                return false;
            }
        }

        /// <summary>
        /// Findet en det Property, die Zahlenwerte in der DryCond ValueColumn haben.
        /// </summary>
        /// <returns></returns>
        public List<CampusProperty> ReadOnlyPropertiesWithNumberValues(bool dry)
        {
            // Returns each property that has at least one value whose chosen column is typed
            // Double, or null after logging a failure.
            try
            {
                using (var dbContext = new ProducerProductsDbContext())
                {
                    IQueryable<CampusPropertyValue> campusPropertyValues;
                    if (dry)
                    {
                        campusPropertyValues = dbContext.CampusPropertyValues.Include(nameof(CampusPropertyValue.Property))
                            .Include($"{nameof(CampusPropertyValue.Property)}.{nameof(CampusProperty.PropertyGroup)}")
                            .Where(m => m.TypeOfCampusValueDry == CampusPropertyValue.ETypeOfCampusValue.Double);
                    }
                    else
                    {
                        campusPropertyValues = dbContext.CampusPropertyValues.Include(nameof(CampusPropertyValue.Property))
                            .Include($"{nameof(CampusPropertyValue.Property)}.{nameof(CampusProperty.PropertyGroup)}")
                            .Where(m => m.TypeOfCampusValueCond == CampusPropertyValue.ETypeOfCampusValue.Double);
                    }

                    // Grouping by Id and keeping the first of each group removes duplicates, so a
                    // property with 40 numeric values appears once.
                    var properties =
                        campusPropertyValues.Select(m => m.Property)
                            .GroupBy(x => x.Id)
                            .ToList()
                            .Select(x => x.First())
                            .ToList();

                    return properties;
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);

                return null;
            }
        }

        public List<string> ReadPolymerFamilies()
        {
            try
            {
                using (var dbContext = new ProducerProductsDbContext())
                {
                    // Families are projected, de-duplicated in memory and sorted with the default
                    // string comparer; a null family appears as one null entry.
                    return (from m in dbContext.CampusProducts.Select(m => m.Family).ToList().Distinct().ToList()
                            orderby m
                            select m)
                        .ToList();
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);

                return null;
            }
        }

        public int ReadProducerImageCountByProductId(long productId)
        {
            try
            {
                using (var dbContext = new ProducerProductsDbContext())
                {
                    // Counts in the database without loading images; the -1 on error sets failures
                    // apart from a real count of 0.
                    return dbContext.CampusImages.Count(m => m.Product.Id == productId);
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return -1;
            }
        }

        public List<CampusProducer> ReadProducers()
        {
            try
            {
                using (var dbContext = new ProducerProductsDbContext())
                {
                    // All producers without navigation properties.
                    return dbContext.CampusProducers.ToList();
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return null;
            }
        }

        public List<string> ReadProductImageDescriptionsDistinct(string language)
        {
            try
            {
                var isGerman = language.ToLower().StartsWith("de");
                using (var dbContext = new ProducerProductsDbContext())
                {
                    // Reads the German or English description column depending on language.
                    var query = isGerman ? dbContext.CampusImages.Select(x => x.Description).ToList() :
                        dbContext.CampusImages.Select(x => x.DescriptionEn).ToList();

                    // Grouping keeps one entry per exact, case-sensitive text in first-seen order;
                    // null descriptions collapse into a single null entry.
                    return query.GroupBy(m => m).Select(x => x.FirstOrDefault()).ToList();
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return null;
            }
        }

        public List<CampusImage> ReadProductImages(string connectionName, string language)
        {
            try
            {
                // Requires a connection name, unlike the optional parameter on the inserts.
                using (var dbContext = new ProducerProductsDbContext(connectionName))
                {
                    var images = dbContext.CampusImages.ToList();

                    if (!language.ToLower().StartsWith("de"))
                    {
                        MapImageStringsInEnglish(images);
                    }

                    return images;
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return null;
            }
        }

        /// <param name="onGroesser200Items">
        /// Funktion wird gerufen, wenn mehr als 200 Images gefunden werden.
        /// Rückgabe bestimmt ob die Suche abgebrochen wird.
        /// </param>
        public List<CampusImage> ReadProductImagesByDescription(string chartPropertyDescription, string selectedPolymerFamilies, 
            string language, Func<int,bool> onGroesser200Items)
        {
            // Finds images whose description, in the chosen language, matches case-insensitively,
            // optionally limited to polymer families. If more than 200 match, the callback decides
            // whether they are returned.
            try
            {
                var isGerman = language.ToLower().StartsWith("de");
                using (var dbContext = new ProducerProductsDbContext())
                {
                    // Families are split on ';' with empty entries removed; entries are not
                    // trimmed, so " PA6" does not match "PA6".
                    var polymerFamilies = string.IsNullOrWhiteSpace(selectedPolymerFamilies) ? 
                        new List<string>() : new List<string>(selectedPolymerFamilies.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries));

                    IQueryable < CampusImage > allImages;
                    if (isGerman)
                    {
                        // Both sides are upper-cased so the comparison ignores case.
                        allImages = dbContext.CampusImages.Include(nameof(CampusImage.Product)).Where(m =>
                            m.Description.ToUpper() == chartPropertyDescription.ToUpper());
                    }
                    else
                    {
                        allImages = dbContext.CampusImages.Include(nameof(CampusImage.Product)).Where(m =>
                            m.DescriptionEn.ToUpper() == chartPropertyDescription.ToUpper());
                    }

                    // An empty family list turns the filter off; otherwise Contains becomes an IN
                    // list over the product family.
                    allImages = allImages.Where(m => !polymerFamilies.Any() || polymerFamilies.Contains(m.Product.Family));

                    var images = allImages.ToList();

                    if (!isGerman)
                    {
                        MapImageStringsInEnglish(images);
                    }

                    // Exactly 200 images return without asking. With 350, a callback returning
                    // true gets all 350, while a false result or a null callback returns null.
                    if (images.Count > 200 && onGroesser200Items?.Invoke(images.Count) != true)
                    {
                        return null;
                    }

                    return images;
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return null;
            }
        }

        public List<CampusImage> ReadProductImagesByProductId(long idProduct,
            CampusImage.ETypeOfImage typeOfImage)
        {
            // No try/catch; images of one product and type, read without their Product.
            using (var dbContext = new ProducerProductsDbContext())
            {
                return dbContext.CampusImages.Where(m =>
                    m.Product.Id == idProduct &&
                    m.TypeOfImage == typeOfImage).ToList();
            }
        }

        public List<CampusProperty> ReadProperties(string language)
        {
            try
            {
                using (var dbContext = new ProducerProductsDbContext())
                {
                    // PropertyGroup is included so the English mapping can rename it; its parent
                    // is not loaded here.
                    var properties = dbContext.CampusProperties.Include(nameof(CampusProperty.PropertyGroup)).ToList();

                    if (!language.ToLower().StartsWith("de"))
                    {
                        MapPropertyStringsInEnglish(properties);
                    }

                    return properties;
                }
            }
            catch (Exception exc)
            { 
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return null;
            }
        }

        public List<CampusProperty> ReadPropertiesDistinctByName(int? take, string language)
        {
            try
            {
                var isGerman = language.ToLower().StartsWith("de");
                using (var dbContext = new ProducerProductsDbContext())
                {
                    // take limits rows before names are de-duplicated, so take 10 can return fewer
                    // than 10 properties.
                    var properties = take.HasValue ?
                        dbContext.CampusProperties.Include(nameof(CampusProperty.PropertyGroup))
                            .Include($"{nameof(CampusProperty.PropertyGroup)}.{nameof(CampusPropertyGroup.ParentGroup)}")
                            .Take(take.Value).ToList() :
                        dbContext.CampusProperties.Include(nameof(CampusProperty.PropertyGroup))
                            .Include($"{nameof(CampusProperty.PropertyGroup)}.{nameof(CampusPropertyGroup.ParentGroup)}")
                            .ToList();

                    // The mapping runs before grouping, so non-German callers get properties
                    // de-duplicated by their English names.
                    if (!isGerman)
                    {
                        MapPropertyStringsInEnglish(properties);
                    }

                    // Keeps the first property for each name and drops later ones with different
                    // units or groups.
                    return properties.GroupBy(m => m.Name).Select(x => x.FirstOrDefault()).ToList();
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return null;
            }
        }

        public List<CampusProperty> ReadPropertiesWithoutValues()
        {
            try
            {
                using (var dbContext = new ProducerProductsDbContext())
                {
                    // Distinct ids of properties that have at least one value.
                    var propertyIdsWithValues = dbContext.CampusPropertyValues
                        .Include(nameof(CampusPropertyValue.Property))
                        .Include($"{nameof(CampusPropertyValue.Property)}.{nameof(CampusPropertyValue.Property.PropertyGroup)}")
                        .Select(x => x.Property.Id).Distinct()
                        .ToList();

                    var allPropertyIds = dbContext.CampusProperties.Select(x => x.Id).ToList();

                    // Set difference in memory: ids {1,2,3,4} with values on {2,4} leave {1,3}.
                    var idsWithoutValues = allPropertyIds.Except(propertyIdsWithValues).ToList();

                    // Contains over the id list becomes an IN query.
                    return dbContext.CampusProperties.Where(m => idsWithoutValues.Contains(m.Id)).ToList();
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return null;
            }
        }

        /// <summary>
        /// A null id returns the top-level groups; otherwise it returns the direct children of that
        /// group. The context is handled as in ReadHerstellerProdukte.
        /// </summary>
        public List<CampusPropertyGroup> ReadPropertyGroups(long? idParentGroup, ProducerProductsDbContext dbContext = null)
        {
            var ownDbContext = dbContext ?? new ProducerProductsDbContext();
            try
            {
                if (!idParentGroup.HasValue)
                {
                    return ownDbContext.CampusPropertyGroups.Include(nameof(CampusPropertyGroup.ParentGroup))
                        .Where(m => m.ParentGroup == null).ToList();
                }
                else
                {
                    return ownDbContext.CampusPropertyGroups.Include(nameof(CampusPropertyGroup.ParentGroup))
                        .Where(m => m.ParentGroup != null && m.ParentGroup.Id == idParentGroup).ToList();
                }
            }
            catch (Exception exc)
            {
                // Walks the inner-exception chain and logs type, message and stack trace per
                // level. An exception wrapping two inner exceptions is logged as levels 0, 1 and
                // 2.
                var level = 0;
                while (exc != null)
                {
                    _loggingService?.Error(GetType(), 
                        $"Level {level} - {exc.GetType().FullName}: {exc.Message}");

                    _loggingService?.Error(GetType(), 
                        $"Level {level} - StackTrace: {exc.StackTrace}");

                    exc = exc.InnerException;
                    level++;
                }
                return null;
            }
            finally
            {
                if (dbContext == null)
                {
                    ownDbContext.Dispose();
                }
            }
        }

        /// <summary>
        /// Matches the German Name column only. Duplicate names are removed first; a null array
        /// throws inside the try, which logs and returns null.
        /// </summary>
        public List<long> ReadPropertyIDsByGermanNames(string[] propertyNames)
        {
            try
            {
                var names = new List<string>(propertyNames);
                names = names.Distinct().ToList();

                using (var dbContext = new ProducerProductsDbContext())
                {
                    return
                        dbContext.CampusProperties.Where(m => names.Contains(m.Name))
                            .Select(x => x.Id)
                            .ToList();
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);

                return null;
            }
        }

        /// <summary>
        /// Sucht die PropertyValues raus, deren Properties den param.. names entsprechen. 
        /// Diese PropertyValues sind somit auch unseren Kriterien entsprechend.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="polymerFamilySearch"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public List<CampusPropertyValue> ReadPropertyValues(string propertyName, string polymerFamilySearch, string language)
        {
            // Loads values of the property named in the chosen language, with product, producer
            // and property. It maps them to English if needed, then narrows to the given polymer
            // families in memory.
            try
            {
                var isGerman = language.ToLower().StartsWith("de");
                using (var dbContext = new ProducerProductsDbContext())
                {
                    var families = new List<string>();
                    if (!string.IsNullOrWhiteSpace(polymerFamilySearch))
                    {
                        // Split keeps empty entries and each part is trimmed, so "PA6; ;PA66"
                        // gives "PA6", "" and "PA66".
                        families.AddRange(polymerFamilySearch.Split(';').ToList());
                        families = families.Select(m => m.Trim()).ToList();
                    }

                    List<CampusPropertyValue> propertyValues;
                    if (isGerman)
                    {
                        propertyValues = dbContext.CampusPropertyValues
                            .Include(nameof(CampusPropertyValue.Product))
                            .Include(nameof(CampusPropertyValue.Property))
                            .Include($"{nameof(CampusPropertyValue.Product)}.{nameof(CampusProduct.Producer)}")
                            .Where(m => m.Property.Name == propertyName).ToList();
                    }
                    else
                    {
                        propertyValues = dbContext.CampusPropertyValues
                            .Include(nameof(CampusPropertyValue.Product))
                            .Include(nameof(CampusPropertyValue.Property))
                            .Include($"{nameof(CampusPropertyValue.Product)}.{nameof(CampusProduct.Producer)}")
                            .Where(m => m.Property.NameEn == propertyName).ToList();
                    }

                    if (!isGerman)
                    {
                        MapPropertyValuesStringsInEnglish(propertyValues);
                    }

                    if (families.Any())
                    {
                        // Only values whose product family is in the list stay; an empty list
                        // skips this step.
                        propertyValues = propertyValues.Where(m => families.Contains(m.Product.Family)).ToList();
                    }

                    return propertyValues;
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return null;
            }
        }

        /// <summary>
        /// Finds the groups whose parent is in propertyGroupIDs, then that product's values on
        /// properties in those child groups. Only one level below the given groups is searched.
        /// Returns null, not an empty list, when no child group exists.
        /// </summary>
        public List<CampusPropertyValue> ReadPropertyValuesByParentGroupIDs(long idProduct
            , List<long> propertyGroupIDs, string language)
        {
            try
            {
                using (var dbContext = new ProducerProductsDbContext())
                {
                    var groups = dbContext.CampusPropertyGroups.Where(m =>
                        m.ParentGroup != null && propertyGroupIDs.Contains(m.ParentGroup.Id)).ToList();
                    if (!groups.Any())
                    {
                        return null;
                    }

                    // Deferred over the in-memory list; EF turns the Contains below into an IN
                    // list.
                    var groupIDs = groups.Select(m => m.Id);

                    var values = dbContext.CampusPropertyValues
                        .Include(nameof(CampusPropertyValue.Product))
                        .Include(nameof(CampusPropertyValue.Property))
                        .Include(nameof(CampusPropertyValue.PropertyConditionValues))
                        .Include($"{nameof(CampusPropertyValue.PropertyConditionValues)}.{nameof(CampusPropertyConditionValue.PropertyCondition)}")
                        .Include($"{nameof(CampusPropertyValue.Property)}.{nameof(CampusPropertyValue.Property.PropertyGroup)}")
                        .Include($"{nameof(CampusPropertyValue.Property)}.{nameof(CampusPropertyValue.Property.PropertyGroup)}.{nameof(CampusPropertyGroup.ParentGroup)}")
                        .Where(m => m.Product.Id == idProduct &&
                            groupIDs.Contains(m.Property.PropertyGroup.Id))
                        .ToList();

                    if (!language.ToLower().StartsWith("de"))
                    {
                        MapPropertyValuesStringsInEnglish(values);
                    }

                    return values;
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return null;
            }
        }

        public List<CampusPropertyValue> ReadPropertyValuesByProductId(long idProduct,
            string language)
        {
            try
            {
                var isGerman = language.ToLower().StartsWith("de");
                using (var dbContext = new ProducerProductsDbContext())
                {
                    // Every value of the product with property, group, condition values and their
                    // conditions; the group's parent is not loaded.
                    var alleWerteFuerProduct = dbContext.CampusPropertyValues
                        .Include(nameof(CampusPropertyValue.Product))
                        .Include(nameof(CampusPropertyValue.Property))
                        .Include(nameof(CampusPropertyValue.PropertyConditionValues))
                        .Include($"{nameof(CampusPropertyValue.PropertyConditionValues)}.{nameof(CampusPropertyConditionValue.PropertyCondition)}")
                        .Include($"{nameof(CampusPropertyValue.Property)}.{nameof(CampusPropertyValue.Property.PropertyGroup)}").Where(m =>
                            m.Product.Id == idProduct)
                        .ToList();

                    if (!isGerman)
                    {
                        MapPropertyValuesStringsInEnglish(alleWerteFuerProduct);
                    }

                    return alleWerteFuerProduct;
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return null;
            }
        }

        /// <summary>
        /// Runs one range query per criterion in parallel and returns the products found by all of
        /// them, or an empty list when searchData is empty. If A finds {1,2,3,5}, B {2,3} and C
        /// {3,5,9}, the result starts at {1,2,3,5}, narrows to {2,3}, then to {3}.
        /// </summary>
        public List<CampusProduct> SearchByValues(List<(CampusProperty property, double? minForSearch, double? maxForSearch)> searchData, bool dry)
        {
            try
            {
                var foundProducts = new List<CampusProduct>();
                var productIDs = new List<long>();
                var tasks = new List<Task<List<long>>>();
                foreach ((CampusProperty property, double? minForSearch, double? maxForSearch) in searchData)
                {
                    tasks.Add(SearchForPropertyAsync(property, minForSearch, maxForSearch, dry));
                }

                // Blocks until every search task has finished; a faulted task throws here and the
                // method returns null.
                Task.WaitAll(tasks.ToArray());

                // Starts from the largest result; OrderByDescending keeps list order for equal
                // counts, so the first of those is taken.
                var taskWithMostProducts = tasks.OrderByDescending(m => m.Result.Count).FirstOrDefault();
                if (taskWithMostProducts == null)
                {
                    return foundProducts;
                }

                productIDs.AddRange(taskWithMostProducts.Result);
                foreach (var task in tasks)
                {
                    // Tasks are compared by reference so the starting set is not intersected with
                    // itself; Intersect also removes repeated ids.
                    if (task != taskWithMostProducts)
                    {
                        var intersection = productIDs.Intersect(task.Result).ToList();
                        productIDs.Clear();
                        productIDs.AddRange(intersection);
                    }
                }

                using (var dbContext = new ProducerProductsDbContext())
                {
                    // All products are loaded with their producers and filtered by id in memory.
                    return dbContext.CampusProducts.Include(nameof(CampusProduct.Producer))
                        .ToList().Where(m => productIDs.Contains(m.Id))
                        .ToList();
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return null;
            }
        }

        /// <summary>
        /// Sets Updated to local time, then AddOrUpdate matches on the primary key and inserts or
        /// updates the entity. Returns 0 on success and -1 after logging.
        /// </summary>
        public int UpdateEntity<TEntity>(TEntity campusProduct) where TEntity : ObjBase
        {
            try
            {
                using (var dbContext = new ProducerProductsDbContext())
                {
                    var products = dbContext.Set<TEntity>();

                    campusProduct.Updated = DateTime.Now;
                    products.AddOrUpdate(campusProduct);
                    dbContext.SaveChanges();

                    return 0;
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return -1;
            }
        }

        #endregion public-methods

        #region private-methods
        /// <summary>
        /// Maximalwerte dürfen kein <7
        /// oder Minimalwerte nicht >20 haben
        /// </summary>
        /// <param name="dry"></param>
        /// <param name="values"></param>
        private void GetNurWerteDieAuchZahlenwerteSind(bool dry, ref List<CampusPropertyValue> values)
        {
            // Changes the entity objects themselves, not copies, and then filters the list down to
            // values that can be read as numbers.
            try
            {
                // Strips one leading '>' or '<' marker and trailing '-' characters. For example,
                // ">12.5" and "12.5-" both become "12.5". A null ValueDry or ValueCond stays null.
                values = values.Select(m =>
                {
                    m.ValueDry = m.ValueDry?.TrimStart('>');
                    m.ValueDry = m.ValueDry?.TrimStart('<');
                    m.ValueDry = m.ValueDry?.TrimEnd('-');
                    m.ValueCond = m.ValueCond?.TrimStart('>');
                    m.ValueCond = m.ValueCond?.TrimStart('<');
                    m.ValueCond = m.ValueCond?.TrimEnd('-');

                    return m;
                }).ToList();

                // Only the column chosen by dry is checked: values that are blank or a bare "-",
                // "*", "--" or "N" are dropped.
                if (dry)
                {
                    values = values.Where(m => !string.IsNullOrWhiteSpace(m.ValueDry)).ToList();
                    values = values.Where(m => m.ValueDry != "-" && m.ValueDry != "*" && m.ValueDry != "--" && m.ValueDry != "N")
                        .ToList();
                }
                else
                {
                    values = values.Where(m => !string.IsNullOrWhiteSpace(m.ValueCond)).ToList();
                    values = values.Where(m => m.ValueCond != "-" && m.ValueCond != "*" && m.ValueCond != "--" && m.ValueCond != "N")
                        .ToList();
                }

                // Takes the digits and dots directly before a P, C, H or N anywhere in the text.
                // "23.5C" becomes "23.5" and "1.2N" becomes "1.2"; both columns are rewritten
                // whatever dry is.
                var regEx = new Regex(@"([0-9\.]{1,})(P|C|H|N)");

                values = values.Select(m =>
                {
                    var match = regEx.Match(m.ValueDry ?? string.Empty);
                    if (match.Success)
                    {
                        m.ValueDry = match.Groups[1].Value;
                    }

                    match = regEx.Match(m.ValueCond ?? string.Empty);
                    if (match.Success)
                    {
                        m.ValueCond = match.Groups[1].Value;
                    }

                    return m;
                }).ToList();
            }
            catch (Exception exc)
            {
                // On an error, values keeps the list from the last step that finished, and entity
                // changes already made remain.
                _loggingService.ErrorFormat(GetType(), $"{MethodBase.GetCurrentMethod()?.Name}: {exc.Message}");
            }
        }

        /// <summary>
        /// Copies the English texts into the fields callers display; a null list is ignored.
        /// </summary>
        private void MapImageStringsInEnglish(List<CampusImage> campusImages)
        {
            campusImages?.ForEach(x =>
            {
                x.Designation = x.DesignationEn;
                x.Description = x.DescriptionEn;
            });
        }

        /// <summary>
        /// Renames the property, its group and that group's parent where they are loaded.
        /// </summary>
        private void MapPropertyStringsInEnglish(List<CampusProperty> campusProperties)
        {
            campusProperties?.ForEach(x =>
            {
                x.Name = x.NameEn;
                if (x.PropertyGroup != null)
                {
                    x.PropertyGroup.Name = x.PropertyGroup.NameEn;
                }
                if (x.PropertyGroup?.ParentGroup != null)
                {
                    x.PropertyGroup.ParentGroup.Name = x.PropertyGroup.ParentGroup.NameEn;
                }
            });
        }

        /// <summary>
        /// The list and each Property must not be null; the callers pass query results that include
        /// Property. Condition values are renamed through their PropertyCondition.
        /// </summary>
        private void MapPropertyValuesStringsInEnglish(List<CampusPropertyValue> campusPropertyValues)
        {
            campusPropertyValues.ForEach(x =>
            {
                x.Property.Name = x.Property.NameEn;
                if (x.Property.PropertyGroup != null)
                {
                    x.Property.PropertyGroup.Name = x.Property.PropertyGroup.NameEn;
                }
                if (x.Property.PropertyGroup?.ParentGroup != null)
                {
                    x.Property.PropertyGroup.ParentGroup.Name = x.Property.PropertyGroup.ParentGroup.NameEn;
                }
                x.PropertyConditionValues?.ForEach(pcv =>
                {
                    pcv.PropertyCondition.Name = pcv.PropertyCondition.NameEn;
                });
            });
        }

        /// <summary>
        /// Each level, medium, group and parent, is renamed only if it is loaded.
        /// </summary>
        private void MapResistanceStringsInEnglish(List<CampusMediumResistance> resistances)
        {
            resistances?.ForEach(r =>
            {
                if (r.Medium != null)
                {
                    r.Medium.Medium = r.Medium.MediumEn;
                }
                if (r.Medium?.PropertyGroup != null)
                {
                    r.Medium.PropertyGroup.Name = r.Medium.PropertyGroup.NameEn;
                }
                if (r.Medium?.PropertyGroup?.ParentGroup != null)
                {
                    r.Medium.PropertyGroup.ParentGroup.Name = r.Medium.PropertyGroup.ParentGroup.NameEn;
                }
            });
        }

        /// <summary>
        /// Runs on a thread-pool task. Product is matched by name and property by name, unit and
        /// standard test; a value missing either is left out. Single on conditions throws when one
        /// is missing, which faults the task.
        /// </summary>
        private List<CampusPropertyValue>
            ProcessIt(List<CampusPropertyValue> telvibexCampusPropertyValues,
                List<CampusProduct> allProducts, List<CampusProperty> allProperties,
                List<CampusPropertyCondition> allPropertyConditions)
        {
            var toAdd = new List<CampusPropertyValue>();

            foreach (var propertyValue in telvibexCampusPropertyValues)
            {
                // SingleOrDefault gives null for no match but throws when two products share the
                // name.
                propertyValue.Product = allProducts.SingleOrDefault(m => m.Name == propertyValue.Product.Name);
                propertyValue.Property =
                    allProperties.SingleOrDefault(m => m.Name == propertyValue.Property.Name &&
                                                       m.Unit == propertyValue.Property.Unit &&
                                                       m.StandardTest == propertyValue.Property.StandardTest);

                // Conditions are only resolved for values that will be kept.
                if (propertyValue.Property != null && propertyValue.Product != null)
                {
                    foreach (var conditionValue in propertyValue.PropertyConditionValues)
                    {
                        //alles eingelesen, aber wir brauchen nur die Conditions, die es schon in der DB gibt.
                        conditionValue.PropertyCondition = allPropertyConditions.Single(m =>
                            m.Name == conditionValue.PropertyCondition.Name &&
                            m.Norm == conditionValue.PropertyCondition.Norm &&
                            m.Unit == conditionValue.PropertyCondition.Unit);
                    }

                    toAdd.Add(propertyValue);
                }
            }

            return toAdd;
        }

        /// <summary>
        /// Hilfsmethode zum Lesen eines einzelnen Produkts
        /// </summary>
        /// <param name="productName"></param>
        /// <returns></returns>
        private CampusProduct ReadProductByName(string productName)
        {
            // Opens its own context, so the returned product is detached, with its producer
            // already loaded.
            using (var dbContext = new ProducerProductsDbContext())
            {
                return dbContext.CampusProducts.Include(nameof(CampusProduct.Producer)).SingleOrDefault(m => m.Name == productName);
            }
        }

        private List<CampusPropertyValue> ReadPropertyValues(string language)
        {
            try
            {
                using (var dbContext = new ProducerProductsDbContext())
                {
                    // Loads every property value of the default database without Include.
                    var propertyValues = dbContext.CampusPropertyValues.ToList();

                    if (!language.ToLower().StartsWith("de"))
                    {
                        MapPropertyValuesStringsInEnglish(propertyValues);
                    }

                    return propertyValues;
                }
            }
            catch (Exception exc)
            {
                _loggingService.ErrorFormat(GetType(), "{0}: {1}", MethodBase.GetCurrentMethod()?.Name, exc.Message);
                return null;
            }
        }

        private Task<List<long>> SearchForPropertyAsync(CampusProperty property
                        , double? minForSearch, double? maxForSearch, bool dry)
        {
            // Created per call and filled only by this call's task.
            var productIDs = new List<long>();

            return Task.Run(() =>
            {
                using (var dbContext = new ProducerProductsDbContext())
                {
                    IEnumerable<CampusPropertyValue> values =
                        dbContext.CampusPropertyValues.Include(nameof(CampusPropertyValue.Property))
                            .Include(nameof(CampusPropertyValue.Product))
                            .Where(m => m.Property.Id == property.Id);

                    if (dry)
                    {
                        values = values.Where(m => m.TypeOfCampusValueDry == CampusPropertyValue.ETypeOfCampusValue.Double);
                    }
                    else
                    {
                        values = values.Where(m => m.TypeOfCampusValueCond == CampusPropertyValue.ETypeOfCampusValue.Double);
                    }

                    values = values.Where(m =>
                    {
                        var propVal = dry ? Convert.ToDouble(m.ValueDry, _cultureInfoEn) : Convert.ToDouble(m.ValueCond, _cultureInfoEn);
                        // Lifted comparisons with a null bound are false, so a null min or max
                        // matches nothing. With min 10 and max 50, "35.0" matches and "60" does
                        // not.
                        return propVal >= minForSearch && propVal <= maxForSearch;
                    });

                    // One id per matching value, so a product with several matching values appears
                    // more than once.
                    productIDs.AddRange(values.Select(x => x.Product.Id));

                    return productIDs;
                }
            });
        }
        #endregion private-methods
    }
}
