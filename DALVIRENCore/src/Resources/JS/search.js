// Booking search pages: hides the site's header, utility bar and cookie bar above the search.
(function () {
    ["navbar", "tab-navbar", "dft-utility-bar", "dft-galrerel-cookie"].forEach(function (name) {
        Array.prototype.forEach.call(document.getElementsByClassName(name), function (e) { e.style.display = "none"; });
    });
})();
