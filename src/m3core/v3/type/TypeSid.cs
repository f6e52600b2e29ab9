namespace m3core.v3.type
{
    /**
     * Стереотипы завертывающихся камней для свертывания их в norm
     */
    public enum TypeSid
    {
        /// <summary>
        /// Stereotypes of wrapping elements used when folding them into normal form.
        /// </summary>
        N,A,B,C
    }
}
