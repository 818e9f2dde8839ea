/*
 * Exposes one GET endpoint that asks DAItem for the metadata matching a request and options
 * string. The endpoint copies both strings onto the result before returning it.
 */
using ZENBERA.Shared.OPC;
using ZENBERA.Shared.Structure;
using Microsoft.AspNetCore.Mvc;

namespace ZENBERA.Server.Service.Controllers
{
    [ApiController]
    [Route("api/[controller]/[action]")]
    public class ValueMetadataController : ControllerBase
    {
        #region Constructors

        public ValueMetadataController()
        {

        }

        #endregion

        #region DA

        /// <summary>
        /// The full route is api/ValueMetadata/GetValueMetadataCollection/{request}/{options}, and
        /// both segments are required.
        /// </summary>
        [HttpGet("{request}/{options}")]
        public ActionResult<ValueMetadataCollection> GetValueMetadataCollection(string request, string options)
        {
            var collection = DAItem.ResponseVariables(request, options);
            collection.Request = request;
            collection.Options = options;

            return collection;
        }

        #endregion
    }
}
