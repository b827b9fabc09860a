/*
 * Plain data classes describing a book permit: the book's own fields, its subject category and its
 * languages. BookLanguage links a book to a Language through BookId and LanguageId and also
 * carries the Language object itself. SubjectId likewise sits beside the SubjectCategory object.
 * Nullable VersionNumber and PrintYear let a record leave those values absent.
 */
using System.Collections.Generic;

namespace SELRIREN.Models
{
    public class BookPermitItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string AuthorName { get; set; }
        public string Isbn { get; set; }
        public string NationalDepositoryNo { get; set; }
        public double? VersionNumber { get; set; }
        public int SubjectId { get; set; }
        public int? PrintYear { get; set; }
        public SubjectCategory SubjectCategory { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null unless a list is assigned. Code that reads it must
        /// allow for that.
        /// </summary>
        public List<BookLanguage> BookLanguages { get; set; }
        public bool IsApproved { get; set; }
        public int NumberOfItems { get; set; }
    }

    public class SubjectCategory
    {
        public int Id { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string Code { get; set; }
        public string DescAr { get; set; }
        public string DescEn { get; set; }
    }

    public class Language
    {
        public int Id { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string Alpha2Code { get; set; }
        public string Alpha3Code { get; set; }
    }

    /// <summary>
    /// Join row: one instance per language of a book.
    /// </summary>
    public class BookLanguage
    {
        public int Id { get; set; }
        public int BookId { get; set; }
        public int LanguageId { get; set; }
        public Language Language { get; set; }
    }
}
