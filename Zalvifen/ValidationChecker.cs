using System;
using System.Collections;
using System.Collections.Generic;

namespace Zalvifen
{
    /// <summary>
    /// For use to check BOBS integrity.
    /// </summary>
    public class ValidationChecker
    {
        public bool ThrowOnFailure = false;

        /// <summary>
        /// Create with arg specifying behavior when rules are broken.
        /// </summary>
        /// <param name="letsThrow">If true, an exception is thrown when rules are broken.</param>
        public ValidationChecker(bool letsThrow) {
            ThrowOnFailure = letsThrow;
        }

        /// <summary>
        /// Checks that all BOs in a BOS conform to the Business Model.
        /// </summary>
        /// <returns>True if the BOS is valid</returns>
        public bool ValidateAll(ModelWorkspace bos) {
            // Copying to a list first means validation never enumerates the workspace directly.
            List<DomainObject> tempList = new List<DomainObject>();
            foreach (DomainObject bo in bos) {
                tempList.Add(bo);
            }

            foreach (DomainObject bo in tempList) {
                // New objects are checked against the constraints targeting their type; objects
                // that are only modified are checked per changed relation; unchanged ones are
                // skipped.
                if (bo.IsCreated) {
                    // Stops at the first failure, so at most one violation is reported.
                    if (!ValidateRelationships(bo))
                        return false;
                } else if (bo.IsModified) {
                    if (!ValidateLinks(bo))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks that all links to a wbo are valid.
        /// </summary>
        /// <returns>True if the BO is valid</returns>
        public bool ValidateRelationships(DomainObject bo) {
            DebugAssert.AssertTrue(bo.IsCreated);
            MetadataStore tdb = bo.Schema.Cache;
            List<Guid> relationships = tdb.GetTargetConstraintIds(bo.Schema);
            // A null list means no constraints, which counts as valid.
            if (relationships == null) return true;

            foreach (Guid rid in relationships) {
                Constraint relationshipEntity = tdb.FetchConstraint(rid);
                if (!relationshipEntity.Matches(bo)) {
                    if (ThrowOnFailure) throw new ConstraintViolationException(relationshipEntity, bo);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks that all relationships of a wbo are valid.
        /// </summary>
        /// <returns>True if the BO is valid</returns>
        public bool ValidateLinks(DomainObject bo) {
            DebugAssert.AssertTrue(bo.IsModified);
            MetadataStore tdb = bo.Schema.Cache;
            List<AttributeDef> tempList = new List<AttributeDef>();
            // Only relations already cached on the object are checked; uncached ones are not
            // examined.
            IEnumerator values = bo.Values.GetEnumerator();
            while (values.MoveNext()) {
                IRecordBinding ra = (IRecordBinding)values.Current;
                if (ra.IsCached) {
                    AttributeDef rattrib = ra.Owner;
                    tempList.Add(rattrib);
                }
            }
            IEnumerator fields = bo.Fields.GetEnumerator2();
            while (fields.MoveNext()) {
                IRecordBinding ra = (IRecordBinding)fields.Current;
                if (ra.IsCached) {
                    // Cached entries from Fields must be owned by an AggregatingRecord, otherwise
                    // the cast throws.
                    AggregatingRecord rutattrib = (AggregatingRecord)ra.Owner;
                    tempList.Add(rutattrib);
                }
            }
            foreach (AttributeDef a in tempList) {
                List<Guid> relationships = tdb.GetAttributeConstraintIds(a);
                if (relationships == null) {
                    continue;
                }
                foreach (Guid rid in relationships) {
                    Constraint relationshipEntity = tdb.FetchConstraint(rid);
                    if (!relationshipEntity.CheckRelations(bo, a)) {
                        if (ThrowOnFailure) {
                            throw new ConstraintViolationException(relationshipEntity, bo);
                        }
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
